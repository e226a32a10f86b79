namespace WordfeudDictionaries.Dictionaries;

/// <summary>
/// Marks the assembly that holds the embedded tries (Trie_&lt;WfDictionary&gt;.bin); TrieService
/// finds the assembly through it.
/// </summary>
public class DummyClass
{
}
