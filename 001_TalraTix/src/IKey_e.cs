/*
 * Dictionary helpers that use each value's own Key as its dictionary key.
 */
namespace TalraTix {
    public static class IKey_e {
        public static TVal Add<TKey, TVal>(this IDictionary<TKey, TVal> d, TVal val) where TKey : IComparable<TKey> where TVal : IKey<TKey> {
            d.Add(val.Key, val);
            return val;
        }
        public static void AddRange<TKey, TVal>(this IDictionary<TKey, TVal> d, IEnumerable<TVal> vals) where TKey : IComparable<TKey> where TVal : IKey<TKey> {
            // If Add throws on a duplicate, the values added before it stay in the dictionary.
            foreach (var x in vals) d.Add(x.Key, x);
        }
        /// <summary>
        /// TKey appears in no parameter, so callers must supply both type arguments.
        /// </summary>
        public static int CompareTo<TKey, TVal>(this TVal v, TVal other) where TKey : IComparable<TKey> where TVal : IKey<TKey>  => v.Key.CompareTo(other.Key);
    }
}
