/*
 * Stores words as a tree of TrieNode keyed by character, with a flag on the node where each word
 * ends. IsPrefix and IsWord walk the same path from rootNode: IsPrefix accepts any node it
 * reaches, while IsWord accepts only end-of-word nodes. The tree can be written to and read back
 * from a binary file or stream, in the depth-first layout that TrieNode defines.
 */
namespace Models.Models;
public class Trie : IDisposable
{
    public WfDictionary WfDictionary;
    public TrieNode rootNode;

    public Trie(WfDictionary wfDictionary)
    {
        rootNode = new TrieNode();
        WfDictionary = wfDictionary;
    }

    public void Insert(string word)
    {
        // A null or empty word is skipped, so the root is never marked as a word end.
        if (string.IsNullOrEmpty(word)) return;

        TrieNode current = rootNode;
        // Keys are the characters exactly as given, so lookups are case-sensitive: "Cat" and "CAT"
        // follow different paths.
        foreach (char letter in word)
        {
            if (!current.children.TryGetValue(letter, out TrieNode node))
            {
                node = new TrieNode();
                current.children.Add(letter, node);
            }
            current = node;
        }
        // Only the last node is marked. After inserting CAT and then CATS, CAT is still a word and
        // CA is not.
        current.isEndOfWord = true;
    }

    public bool IsPrefix(string prefix)
    {
        // Unlike Insert, empty input throws here. Complete words count as prefixes: after
        // inserting CAT, both IsPrefix("CA") and IsPrefix("CAT") return true.
        if (string.IsNullOrEmpty(prefix)) throw new ArgumentException("Prefix cannot be null or empty", nameof(prefix));

        TrieNode current = rootNode;
        foreach (char letter in prefix)
        {
            if (!current.children.TryGetValue(letter, out TrieNode node))
            {
                return false; // Prefix not found
            }
            current = node;
        }
        return true; // Prefix found
    }
    public bool IsWord(string word)
    {
        if (string.IsNullOrEmpty(word)) throw new ArgumentException("Word cannot be null or empty", nameof(word));

        TrieNode current = rootNode;
        foreach (char letter in word)
        {
            if (!current.children.TryGetValue(letter, out TrieNode node))
            {
                return false; // Prefix not found
            }
            current = node;
        }
        
        // Reaching the node is not enough: if only CATS was inserted, IsWord("CAT") is false
        // because that node has no end flag.
        return current.isEndOfWord;
    }
    public void SerializeToFile(string filePath)
    {
        using var fileStream = File.OpenWrite(filePath);
        using var writer = new BinaryWriter(fileStream);
        rootNode.Serialize(writer);
    }
    public void DeserializeFromFile(string filePath)
    {
        using var fileStream = File.OpenRead(filePath);
        using var reader = new BinaryReader(fileStream);
        // Deserialize adds to the existing root rather than clearing it. Children under keys the
        // file does not contain stay in place, and a key the file repeats is replaced by the
        // file's subtree.
        if (rootNode == null)
        {
            rootNode = new TrieNode();
        }
        rootNode.Deserialize(reader);
    }

    public void DeserializeFromStream(Stream stream)
    {
        // Disposing the reader also closes the caller's stream, because the BinaryReader is
        // created without leaveOpen.
        using var reader = new BinaryReader(stream);
        if (rootNode == null)
        {
            rootNode = new TrieNode();
        }
        rootNode.Deserialize(reader);
    }

    public void Dispose()
    {
        DisposeTrie(rootNode);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Visits every node depth-first, so the recursion goes as deep as the longest stored word.
    /// </summary>
    private void DisposeTrie(TrieNode node)
    {
        if (node == null) return;
        foreach (var child in node.children.Values)
        {
            DisposeTrie(child);
        }
    }

    ~Trie()
    {
        Dispose();
    }
}
/// <summary>
/// One tree node: its children keyed by character, plus a flag that is set when the path from the
/// root to this node spells an inserted word.
/// </summary>
public class TrieNode
{
    public Dictionary<char, TrieNode> children;
    public bool isEndOfWord;

    public TrieNode()
    {
        this.children = new Dictionary<char, TrieNode>();
        this.isEndOfWord = false;
    }
    /// <summary>
    /// Writes in depth-first pre-order: the child count (Int32), the end flag (bool), then for each
    /// child its char key followed by its whole subtree. Example: a trie holding only "A" writes 1,
    /// false, 'A', 0, true.
    /// </summary>
    public void Serialize(BinaryWriter writer)
    {
        writer.Write(this.children.Count);
        writer.Write(this.isEndOfWord);

        foreach (var child in this.children)
        {
            writer.Write(child.Key);
            child.Value.Serialize(writer);
        }
    }

    /// <summary>
    /// Must read the fields in exactly the order Serialize wrote them. ReadChar decodes with the
    /// reader's default UTF-8, which matches BinaryWriter's default encoding.
    /// </summary>
    public void Deserialize(BinaryReader reader)
    {
        int childrenCount = reader.ReadInt32();
        this.isEndOfWord = reader.ReadBoolean();

        for (int i = 0; i < childrenCount; i++)
        {
            char key = reader.ReadChar();
            var child = new TrieNode();
            child.Deserialize(reader);
            this.children[key] = child;
        }
    }
}
