/*
 * Maps a fixed set of string keys to their index in ArrKeys, and accepts any unambiguous prefix of
 * a key in place of the whole key. The constructor drops null and empty keys, numbers the rest in
 * input order, and builds a trie with getNode. Each inner node holds a BufCh of children keyed by
 * the next character, and each leaf holds one key's index; ArrKeysPartial receives the prefix at
 * which each key became unique. getVal walks the trie and checks the leaf's full key, and FromTxt
 * and FromTxtFlag turn names into an index or a bit mask. Apart from Count, IsReadOnly and
 * TryGetValue, the IDictionary members throw NotSupportedException.
 */
namespace TalraTix;

public class PartialDictionary : IDictionary<string, byte>, IEquatable<PartialDictionary>
{
    /// <summary>
    /// A leaf has childs null and node0 set to its key's index. An inner node has childs, and its
    /// node0 is just the index of the first key in its sorted group.
    /// </summary>
    public class node
    {
        public readonly byte node0;
        public readonly BufCh<node>? childs;

        public node(byte node0, BufCh<node>? childs = null)
        {
            this.node0 = node0;
            this.childs = childs;
        }
    }

    /// <summary>
    /// Built by the private constructor with a single empty key and a bare leaf. No non-empty key
    /// matches it, so FromTxt on it always returns -1.
    /// </summary>
    public static readonly PartialDictionary Zero = new();

    public readonly string[] ArrKeys, ArrKeysPartial;
    public readonly node root;

    PartialDictionary()
    {
        ArrKeys = new[] { "" };
        ArrKeysPartial = new[] { "" };
        root = new node(0, null);
    }
    public PartialDictionary(IEnumerable<string> keys)
    {
        ArrKeys = keys.Where(x => !string.IsNullOrEmpty(x)).ToArray();
        ArrKeysPartial = new string[ArrKeys.Length];
        // Indices are stored as (byte)n, so a key past the 256th shares a value with an earlier
        // one.
        var l = new List<KeyValuePair<string, byte>>(ArrKeys.Select((v, n) => new KeyValuePair<string, byte>(v, (byte)n)));
        l.Sort((o1, o2) => o1.Key.CompareTo(o2.Key));
        root = getNode(l, 0)!;
    }

    /// <summary>
    /// Sets bit i for each name that resolves to index i, skipping names FromTxt rejects; maxBits
    /// is passed on as maxVal, which keeps the shift within 32 bits. With keys red, green and blue,
    /// the names gr and b give bits 1 and 2, so the result is 6.
    /// </summary>
    public uint FromTxtFlag(IEnumerable<string> flds, bool partial = true, int maxBits = 32)
    {
        uint flags = 0;
        foreach (var fn in flds)
        {
            var fi = FromTxt(fn, partial, maxBits);
            if (fi >= 0)
                flags |= (uint)(1 << fi);
        }
        return flags;
    }

    /// <summary>
    /// Returns the key index, or -1 for an empty name, an unknown or ambiguous name, or an index at
    /// or above maxVal; the last three cases are logged as errors.
    /// </summary>
    public int FromTxt(string f, bool partial = true, int maxVal = 32)
    {
        if (string.IsNullOrEmpty(f)) 
            return -1;
        
        if (TryGetValue(f, out var val, partial))
        {
            if (val >= maxVal)
                AM.Error($"PartialDictionary.FromTxt maxBits {maxVal} reached, field {f} ignored!");
            else
                return val;
        }
        else
            AM.Error("PartialDictionary.FromTxt field " + f + " not found!");
        return -1;
    }


    /// <summary>
    /// Builds the subtree for keys that share their first level characters. A single key becomes a
    /// leaf and records in ArrKeysPartial its first level characters, at least one. Otherwise the
    /// keys are sorted by their character at level, and each run of equal characters becomes a
    /// child built one level deeper, stored in a BufCh spanning the lowest to highest character.
    /// With apple, apricot and banana, a and b split at the root and p and r split at level 2,
    /// giving partial keys app, apr and b. An empty list throws at kvs[0]. Two equal keys never
    /// separate, and once level passes their length, indexing them throws.
    /// </summary>
    node? getNode(List<KeyValuePair<string, byte>> kvs, int level)
    {
        if (kvs.Count == 1)
        {
            var k = kvs[0].Value;
            ArrKeysPartial[k] = ArrKeys[k][..Math.Min(level == 0 ? 1 : level, ArrKeys[k].Length)];
            return new node(k);
        }
        // A key that ends at this level, such as "a" beside "ab", goes under '\0' and becomes a
        // leaf one level down.
        Func<KeyValuePair<string, byte>, char> getCh = kv => kv.Key.Length == level ? '\0' : kv.Key[level];
        kvs.Sort((o1, o2) => getCh(o1).CompareTo(getCh(o2)));
        char c = getCh(kvs[0]);
        // Characters between the lowest and highest that no key uses leave null slots, which
        // getVal treats as no match.
        var cs = new BufCh<node>(c, getCh(kvs[kvs.Count - 1]));
        var l = new List<KeyValuePair<string, byte>>();
        for (int n = 0; n < kvs.Count; n++)
        {
            var ch = getCh(kvs[n]);
            if (ch != c)
            {
                if (l.Count > 0)
                {
                    cs.SetValue(c, getNode(l, level + 1)!);
                    l.Clear();
                }
                c = ch;
            }
            l.Add(kvs[n]);
        }
        cs.SetValue(c, getNode(l, level + 1)!);
        return new node(kvs[0].Value, cs);
    }
    public byte this[string key] { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public ICollection<string> Keys => throw new NotSupportedException();
    public ICollection<byte> Values => throw new NotSupportedException();
    public int Count => ArrKeys.Length;
    public bool IsReadOnly => true;
    public void Add(string key, byte value) => throw new NotSupportedException();
    public void Add(KeyValuePair<string, byte> item) => throw new NotSupportedException();
    public void Clear() => throw new NotSupportedException();
    public bool Contains(KeyValuePair<string, byte> item) => throw new NotSupportedException();
    public bool ContainsKey(string key) => throw new NotSupportedException();
    public void CopyTo(KeyValuePair<string, byte>[] array, int arrayIndex) => throw new NotSupportedException();
    public IEnumerator<KeyValuePair<string, byte>> GetEnumerator() => throw new NotSupportedException();
    public bool Remove(string key) => throw new NotSupportedException();
    public bool Remove(KeyValuePair<string, byte> item) => throw new NotSupportedException();
    public bool TryGetValue(string key, out byte value, bool partial = true) => getVal(root, key, 0, out value, partial);

    /// <summary>
    /// With apple, apricot and banana, "apr" reaches the apricot leaf and matches as a prefix. "ap"
    /// stops on an inner node with no '\0' child and fails as ambiguous. "bx" reaches the banana
    /// leaf but fails StartsWith. With partial false, only a full key such as apple matches.
    /// </summary>
    bool getVal(node? n, string key, int level, out byte value, bool partial = true)
    {
        value = 0;

        node n1;
        // Keep descending while key chars remain and a child matches, and at the end of the key into
        // a '\0' child (a key that ends there); past that point the match is decided at the leaf.
        if (level <= key.Length && n?.childs?.TryGetValue(level < key.Length ? key[level] : '\0', out n1) == true)
            return getVal(n1, key, level + 1, out value, partial);

        // Stopping on an inner node means the key is a prefix of more than one stored key, or one
        // of its characters had no child.
        if (n == null || n.childs != null)
            return false;

        var s = ArrKeys[n.node0];
        if (s.StartsWith(key) & (partial | s.Length == key.Length))
        {
            value = n.node0;
            return true;
        }
        return false;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => throw new NotSupportedException();
    public bool TryGetValue(string key, out byte value) => TryGetValue(key, out value, true);

    /// <summary>
    /// Equality looks only at ArrKeys, from which the trie is built.
    /// </summary>
    public bool Equals(PartialDictionary o) => ArrKeys.IsEqual(o.ArrKeys);

    public static void TEST()
    {

    }
}
