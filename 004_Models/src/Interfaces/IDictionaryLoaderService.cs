/*
 * Declares async loading of a WfDictionary's word list, raw or cleaned, writing a cleaned Danish
 * dictionary file, and filtering a word sequence for a dictionary.
 */
using Models.Models;

namespace Models.Interfaces;
public interface IDictionaryLoaderService
{
    Task<IEnumerable<string>> LoadDictionaryAsync(WfDictionary wfDictionary);
    Task<IEnumerable<string>> LoadCleanedDictionaryAsync(WfDictionary wfDictionary);
    Task CleanDanishDictionaryWriteNewFile(WfDictionary wfDictionary);
    Task<IEnumerable<string>> FilterWords_NotWhiteListBelow15Chars(IEnumerable<string> words, WfDictionary wfDictionary);
}
