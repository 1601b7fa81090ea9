/*
 * Key list that stores key and value pairs.
 */
namespace TalraTix {
    public class KeyValueList<TKey, TVal> : KeyList<TKey, KeyValueList<TKey, TVal>.kx>  where TKey : IComparable<TKey> {
        public KeyValueList(params object[] vals) {
            // Arguments alternate key then value, as in ("a", 1, "b", 2); an odd count throws, and
            // a value of the wrong type fails the cast.
            if (vals.Length % 2 !=0) throw new ArgumentException("expected key,val pairs");
            for (int i = 0; i < vals.Length; i+=2) {
                Add((TKey)vals[i], (TVal)vals[i + 1]);
            }
        }
        public kx Add(TKey key, TVal val) { kx y = new(key, val); Add(y); return y; }

        public class kx : IKey<TKey> {
            public kx(TKey key, TVal value) { Key = key; Value = value; }
            public TKey Key { get; }
            public TVal Value { get; }
        }

    }
}
