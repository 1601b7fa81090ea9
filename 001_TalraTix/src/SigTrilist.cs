/*
 * Stores three numbered collections of digital, analog and serial signals for one direction of a
 * device. SigTrilist accepts any IDictionary. The name-only constructor creates sorted
 * dictionaries, and the count constructor creates DictionaryArray, a fixed array where key k lives
 * at index k - 1. Setting Debug stores the level and applies it through the Values of all three
 * collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TalraTix
{
    /// <summary> Keyed array of values.  NOTE:  Keys are 1 based.</summary>
    public class DictionaryArray<TValue> : IDictionary<int, TValue>
    {
        /// <summary>
        /// A default pair has key 0, which marks an empty slot; TryGetValue uses it as the result
        /// for out-of-range keys.
        /// </summary>
        private static readonly KeyValuePair<int, TValue> Zero = new KeyValuePair<int, TValue>();

        public KeyValuePair<int, TValue>[] Arr;

        /// <summary>
        /// Every slot starts as a default pair with key 0 until Add fills it.
        /// </summary>
        public DictionaryArray(int size) : this(new KeyValuePair<int, TValue>[size]) { }

        public DictionaryArray(KeyValuePair<int, TValue>[] arr)
        {
            Arr = arr;
        }

        /// <summary>
        /// Key 3 reads Arr[2]; a key outside 1 to size throws, and an unfilled slot returns the
        /// default value instead of failing.
        /// </summary>
        public TValue this[int key] { get => Arr[key - 1].Value; set => throw new System.NotImplementedException(); }
        public ICollection<int> Keys => throw new NotImplementedException();
        public ICollection<TValue> Values => throw new NotImplementedException();
        /// <summary>
        /// Count is the array capacity, not the number of filled slots.
        /// </summary>
        public int Count => Arr.Length;
        public bool IsReadOnly => true;

        public void Add(int key, TValue value) => Add(new KeyValuePair<int, TValue>(key, value));
        /// <summary>
        /// The pair is stored at item.Key - 1 and overwrites any pair already there; a key outside
        /// 1 to size throws.
        /// </summary>
        public void Add(KeyValuePair<int, TValue> item) => Arr[item.Key - 1] = item;
        public void Clear() => throw new NotImplementedException();
        public bool Contains(KeyValuePair<int, TValue> item) => throw new NotImplementedException();
        /// <summary>
        /// A key counts as present only when it is in range, its slot has a nonzero stored key and
        /// the value is not null.
        /// </summary>
        public bool ContainsKey(int key) => key > 0 && key <= Arr.Length && Arr[key - 1].Key != default && Arr[key - 1].Value != null;
        public void CopyTo(KeyValuePair<int, TValue>[] array, int arrayIndex) => throw new NotImplementedException();
        /// <summary>
        /// Enumeration yields every slot in key order, including empty default pairs.
        /// </summary>
        public IEnumerator<KeyValuePair<int, TValue>> GetEnumerator() => ((IEnumerable<KeyValuePair<int, TValue>>)Arr).GetEnumerator();
        public bool Remove(int key) => throw new NotImplementedException();
        public bool Remove(KeyValuePair<int, TValue> item) => throw new NotImplementedException();

        /// <summary>
        /// Unlike ContainsKey, this checks only the stored key, so a filled slot holding a null
        /// value still returns true.
        /// </summary>
        public bool TryGetValue(int key, out TValue value)
        {
            var item = key > 0 && key <= Arr.Length ? Arr[key - 1] : Zero;
            if (item.Key != default)
            {
                value = item.Value;
                return true;
            }
            else
            {
                value = default;
                return false;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => Arr.GetEnumerator();
    }

    /// <summary> Trilist of digital, analog and serial sigs that are addressed by number</summary>
    public class SigTrilist : ISigTrilist
    {
        private int _debug;

        /// <summary>
        /// SortedDictionary keeps signals enumerated in ascending number order.
        /// </summary>
        public SigTrilist(string name, bool isInput, object userObject = null) : this(name, isInput, new SortedDictionary<int, SigD>(),
            new SortedDictionary<int, SigA>(), new SortedDictionary<int, SigS>(), userObject)
        { }

        public SigTrilist(string name, bool isInput, int cntD, int cntA, int cntS, object userObject = null)
            : this(name, isInput, new DictionaryArray<SigD>(cntD), new DictionaryArray<SigA>(cntA), new DictionaryArray<SigS>(cntS), userObject)
        { }

        /// <param name="name">name e.g. Keypad.nS.Inputs</param>
        public SigTrilist(string name, bool isInput, IDictionary<int, SigD> dicD, IDictionary<int, SigA> dicA, IDictionary<int, SigS> dicS, object userObject = null)
        {
            Name = name;
            IsInput = isInput;
            SigsD = dicD;
            SigsA = dicA;
            SigsS = dicS;
            UserObject = userObject;
        }

        public int Debug
        {
            get => _debug;
            set
            {
                _debug = value;
                SigsD.Values.SetDebug(value);
                SigsA.Values.SetDebug(value);
                SigsS.Values.SetDebug(value);
            }
        }

        public string Name { get; private set; }
        public bool IsInput { get; private set; }
        public IDictionary<int, SigD> SigsD { get; private set; }
        public IDictionary<int, SigA> SigsA { get; private set; }
        public IDictionary<int, SigS> SigsS { get; private set; }
        public object UserObject { get; set; }

        /// <summary>
        /// A trilist named Kp_Inputs prints as Kp_Inputs.
        /// </summary>
        public override string ToString() => Name + ".";
    }
}
