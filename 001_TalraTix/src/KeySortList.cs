using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalraTix {
    /// <summary>
    /// Keeps values twice: L in insertion order for index access, D keyed by GetKey for lookup and
    /// uniqueness. Every mutator must update both, or they drift apart.
    /// </summary>
    public class KeySortList<TKey, TVal> : IList<TVal>  where TKey : IComparable<TKey>{
        private readonly Func<TVal, TKey> GetKey;
        public IReadOnlyList<TVal> List => L;
        public List<TVal> GetList() => L;

        readonly List<TVal> L = new List<TVal>();
        protected readonly SortedDictionary<TKey, TVal> D = new SortedDictionary<TKey, TVal>();

        public KeySortList(Func<TVal, TKey> getKey, params TVal[] items) {
            GetKey = getKey;
            if (items.Length > 0)
                AddRange(items);
        }
        public TVal this[int index] {
            get => L[index];
            set {
                var key = GetKey(L[index]);
                var newKey = GetKey(value);
                // Same key: overwrite in place, since removing and re-adding would be redundant; a
                // different key must not already exist or Add throws.
                if (key.CompareTo(newKey) == 0)
                    D[newKey] = value;
                else {
                    D.Remove(key);
                    D.Add(newKey, value);
                }

                L[index] = value;
            }
        }
        public int Count => L.Count;
        public bool IsReadOnly => false;

        public KeySortList<TKey, TVal> AddRange(params TVal[] items) {
            // Sorts the caller's array in place, so the new items enter L in key order; keys
            // already in the list are not merged with them.
            Array.Sort(items, (o1, o2) => GetKey(o1).CompareTo(GetKey(o2)));
            foreach (var item in items) {
                // Add on D runs before L.Add, so a duplicate key throws before L changes; earlier
                // items of the batch stay added.
                D.Add(GetKey(item), item);
                if (item is IKeyIx<TKey> kim)
                    kim.IX = L.Count;
                L.Add(item);
            }

            return this;
        }

        public void AddRange(IEnumerable<TVal> items) {
            // Errors are logged, not rethrown; items before the failing one stay added.
            try { foreach (var item in items) Add(item); }
            catch (Exception e) { AM.Ex(e, this + ".AddRange()"); }
        }

        public void Add(TVal item) {
            try {
                D.Add(GetKey(item), item);
                if (item is IKeyIx<TKey> kim)
                    kim.IX = L.Count;
                L.Add(item);
            }
            catch (Exception e) { AM.Ex(e, this + ".Add()"); throw; }
        }

        public void Clear() {
            D.Clear();
            L.Clear();
        }

        public bool ContainsKey(TKey key) => D.ContainsKey(key);

        public List<TVal> GetValues(IList<TKey> keys, out ulong keysM) {
            if (keys == null) {
                // With no keys, the mask has one bit per item, e.g. 3 items give 0b111; 64 or more
                // give all bits set, since a shift by 64 would wrap.
                keysM = (ulong)(L.Count >= 64 ? -1L : (1L << L.Count) - 1L);
                return L;
            }

            ulong m = 0;
            // ToList forces the query now, so m is complete before it is copied to keysM.
            var ret = keys.Select(x => {
                if (!D.TryGetValue(x, out var val))
                    throw new Exception($"Invalid Key {x}");
                if (val is IKeyIx<TKey> kim)
                    m |= 1UL << Math.Min(kim.IX, 63);
                return val;
            }).ToList();
            keysM = m;
            return ret;
        }

        public bool TryGetValue(TKey key, out TVal value) => D.TryGetValue(key, out value);
        public bool Contains(TVal item) => D.ContainsKey(GetKey(item));
        public void CopyTo(TVal[] array, int arrayIndex) => L.CopyTo(array, arrayIndex);

        public IEnumerator<TVal> GetEnumerator() => L.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => L.GetEnumerator();

        public int IndexOf(TVal item) => L.IndexOf(item);
        /// <summary>
        /// IX is not set here, and items after index shift without their IX being updated.
        /// </summary>
        public void Insert(int index, TVal item) {
            D.Add(GetKey(item), item);
            L.Insert(index, item);
        }
        public bool Remove(TVal item) { var i = L.IndexOf(item); var r = D.Remove(GetKey(item)) && L.Remove(item); if (r) ReIx(i); return r; }
        public void RemoveAt(int index) { D.Remove(GetKey(L[index])); L.RemoveAt(index); ReIx(index); }
        private void ReIx(int from) {
            for (int i = from; i < L.Count; i++)
                if (L[i] is IKeyIx<TKey> kim)
                    kim.IX = i;
        }

    }
}
