using Models.Interfaces;
using Models.Models;
using System;
using System.Reflection;

namespace ServicesWFS8.Services
{
    /// <summary>
    /// Loads the prebuilt trie for a dictionary from an embedded resource. Only the last dictionary
    /// loaded is kept, so alternating between two dictionaries reloads each time.
    /// </summary>
    public class TrieService : ITrieService
    {
        private Trie? _cachedTrie;
        // Cache the Assembly object during the first call
        private static readonly Assembly _assembly = Assembly.GetAssembly(typeof(WordfeudDictionaries.Dictionaries.DummyClass));

        // Cache the ResourceNames during the first call
        private static readonly string[] _resourceNames = _assembly.GetManifestResourceNames();


        /// <summary>
        /// Words are upper-cased with the current culture before insertion.
        /// </summary>
        public Task<Trie> BuildTrieAsync(IEnumerable<string> wordList, WfDictionary wfDictionary)
        {
            Trie trie = new Trie(wfDictionary);
            foreach (string word in wordList)
            {
                trie.Insert(word.ToUpper());
            }
            return Task.FromResult(trie);
        }

        public async Task<Trie> GetTrieAsync(WfDictionary wfDictionary)
        {
            // Check if the cached Trie is still valid based on the dictionary
            if (_cachedTrie != null && _cachedTrie.WfDictionary == wfDictionary)
            {
                return _cachedTrie;
            }

            // Construct the resource filename based on the dictionary type (e.g., "Trie_Croatian.bin", "Trie_English.bin", etc.)
            // For WfDictionary.English_SOWPODS this gives
            // "WordfeudDictionaries.Dictionaries.Trie_English_SOWPODS.bin", so the enum name must match
            // the embedded file name.
            string fileName = $"WordfeudDictionaries.Dictionaries.Trie_{wfDictionary}.bin";


            // Check if the resource exists in the assembly
            if (!_resourceNames.Any(name => name.Equals(fileName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new FileNotFoundException($"Resource '{fileName}' not found. Available resources: {string.Join(", ", _resourceNames)}");
            }

            // Initialize the Trie with the selected dictionary type; it is cached only once loaded
            Trie trie = new Trie(wfDictionary);

            // Open the embedded resource stream
            using (Stream stream = _assembly.GetManifestResourceStream(fileName))
            {
                // The check above ignores case but GetManifestResourceStream does not. A name
                // differing only in case passes that check and still gets null here.
                if (stream == null)
                {
                    throw new FileNotFoundException($"Resource '{fileName}' not found.");
                }

                // Deserialize from the stream asynchronously
                await Task.Run(() => trie.DeserializeFromStream(stream));
            }
            _cachedTrie = trie;
            return _cachedTrie;
        }


        /// <summary>
        /// Writes on a thread-pool thread so the caller is not blocked.
        /// </summary>
        public async Task SerializeTrieToFile(Trie trie, string filePath)
        {
            // Serialize asynchronously
            await Task.Run(() => trie.SerializeToFile(filePath));
        }
    }
}
