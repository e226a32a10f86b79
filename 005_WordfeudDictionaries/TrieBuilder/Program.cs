using Models.Models;

// Build step of WordfeudDictionaries: turns each word list <WfDictionary>.txt in the folder
// args[0] into Trie_<WfDictionary>.bin in args[1], the way TrieService.BuildTrieAsync and
// SerializeTrieToFile do it (upper-cased words, Trie.SerializeToFile).
Directory.CreateDirectory(args[1]);
foreach (var listPath in Directory.GetFiles(args[0], "*.txt"))
{
    var wfDictionary = Enum.Parse<WfDictionary>(Path.GetFileNameWithoutExtension(listPath));
    var trie = new Trie(wfDictionary);
    foreach (var word in File.ReadLines(listPath))
    {
        trie.Insert(word.Trim().ToUpper());
    }
    var triePath = Path.Combine(args[1], $"Trie_{wfDictionary}.bin");
    File.Delete(triePath);
    trie.SerializeToFile(triePath);
}
