/*
 * Sorted key list that keys each value by its own Key.
 */
namespace TalraTix {
    public class KeyList<TKey, TVal> : KeySortList<TKey, TVal> where TVal : IKey<TKey> where TKey: IComparable<TKey> {
        public KeyList() : base(x => x.Key) { }
    }
}
