/*
 * Declares async building of a Trie from words, getting one per WfDictionary, and writing a Trie
 * to a file.
 */
using Models.Models;

namespace Models.Interfaces;
public interface ITrieService
{
    Task<Trie> BuildTrieAsync(IEnumerable<string> wordList, WfDictionary wfDictionary);
    Task<Trie> GetTrieAsync(WfDictionary wfDictionary);
    Task SerializeTrieToFile(Trie trie, string filePath);
}
