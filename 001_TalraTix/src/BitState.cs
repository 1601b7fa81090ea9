using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
///  не только bit
///  можно объектом расширить
///  LazyBind
/// </summary>
public class LazyBind<T> where T : class { //lazy initializing of TValue //not Threadsafe!
    /// <summary>
    /// Null means not yet created, so a factory that returns null is called again on every read of
    /// Val.
    /// </summary>
    T _v;

    /// <summary> Lazy ReadOnly Val </summary>
    public T Val { // not Threadsafe!
        // Creates the value on first read and caches it; two threads reading at once can each run
        // the factory.
        get { return _v ?? (_v = CreateFactory()); }
    }

    public readonly Func<T> CreateFactory;
   /// <param name="createFactory">() =>new TValue(...)</param>
    public LazyBind(Func<T> createFactory) {
        CreateFactory = createFactory;
    }

    /// <summary>
    /// value created or not
    /// </summary>
    public bool HasValue { get { return _v != null; } }

    /// <summary>
    /// Set value for re create  not Threadsafe!
    /// </summary>
    public void Reset() { _v = null; }

    /// <summary>
    /// <para>convert to value v = myBind </para>
    ///  operator of converting work in code also. <para>see : http://msdn.microsoft.com/ru-ru/library/85w54y0a.aspx </para>
    /// <para>ПРЯМО В КОДЕ СРАБОТАЕТ УЖЕ!  http://msdn.microsoft.com/en-us/library/85w54y0a.aspx </para>
    /// </summary>
    /// <param name="l">self</param>
    public static implicit operator T(LazyBind<T> l) {
        // Implicit conversion reads Val, so assigning a LazyBind to a T forces creation.
        return l.Val;
    }

    /// <summary>
    /// Lets a lambda be assigned directly where a LazyBind is expected.
    /// </summary>
    public static implicit operator LazyBind<T>(Func<T> f) {
        return new LazyBind<T>(f);
    }
}

/// <summary>
/// no Bit equal class. look: http://www.dotnetperls.com/bit 
/// </summary>
public abstract class BitState : IBitState, IList<bool> {
    /// <summary>
    /// compact max single bit state
    /// </summary>
    public class BitState32 : BitState {
        const int bBits = 32;
        const UInt32 bMax = UInt32.MaxValue;
        const UInt32 b1 = 1;
        public UInt32 State;

        public BitState32(int bits) : base(bits) { }

        public override void CopyTo(IBitState states, int arrayIndex = 0) {
            var states32 = states as BitState32;
            if(states32 == null)
                throw new NotImplementedException("different state types");

            // Target must hold Count bits starting at arrayIndex.
            if(Count + arrayIndex > states32.Count)
                throw new IndexOutOfRangeException();

            // Whole word is shifted, so target bits below arrayIndex become zero and any target
            // bits beyond are overwritten.
            states32.State = State << arrayIndex;
        }

        public override ushort GetBit(int bit) {
            return  (ushort)((State >> bit) & b1);
        }

        public override ushort GetFirst() {
            return Bit_.GetFirstBit(State);
        }
        /// <summary>
        /// Set single bit and return Prev state
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public override ushort GetSetBit(int bit, ushort val = 1) {
            // Previous bit is read before the write so callers can test-and-set in one call.
            var prev = (ushort)((State >> bit) & b1);

           if(val != 0) //set
               State |= b1 << bit;
            else //reset
                State &= bMax ^ (b1 << bit);
            return prev;
        }

        public override void ReSetAll() {
            State = 0;
        }
        public override void SetAll() {
            // Shifting a 32-bit value by 32 wraps to a shift of 0, so the full width is handled
            // separately; for Bits 5 the mask is (1<<5)-1 = 31.
            State = Bits == bBits ? UInt32.MaxValue : (1u << Bits) - 1u;
        }
    }

    /// <summary>
    /// Very fast single bit state array
    /// </summary>
    public class BitStateArr : BitState {
        const int bBits = 32;
        const UInt32 bMax = UInt32.MaxValue;
        const UInt32 b1 = 1;

        /// <summary>
        /// like states
        /// </summary>
        public readonly UInt32[] States;

        public BitStateArr(int bits) : base(bits) {
            // One word per 32 bits, rounded up: 33 bits need 2 words, 64 bits need 2.
            States = new UInt32[(int)Math.Ceiling(bits / (double)bBits)];
        }

        public override void CopyTo(IBitState states, int arrayIndex = 0) {
            var states32 = states as BitStateArr;
            if(states32 == null)
                throw new NotImplementedException("different state types");

            if(Count + arrayIndex > states32.Count)
                throw new IndexOutOfRangeException();

            if(arrayIndex == 0) {
                // Only the aligned case copies, word for word.
                States.CopyTo(states32.States, 0);
                return;
            }
            throw new NotImplementedException();
        }

        public override ushort GetBit(int bit) {
            return Bit_.GetBit(States, bit); ;
        }

        public override ushort GetFirst() {
            return Bit_.GetFirstBit(States);
        }

        /// <summary>
        /// Set single bit and return Prev state
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public override ushort GetSetBit(int bit, ushort val = 1) {
            return Bit_.GetSetBit(States, bit, val);
        }

        public override void ReSetAll() {
            for(int i = 0; i < States.Length; i++) {
                States[i] = 0;
            }
        }
        public override void SetAll() {
            // All words but the last are fully set.
            for(int i = 0; i < States.Length-1; i++) {
                States[i] = UInt32.MaxValue;
            }
            // Last word keeps only the used bits; the shift count wraps mod 32, so for Bits 40 it
            // is (1<<8)-1 = 255, the 8 bits past 32.
            States[States.Length-1] = Bits % bBits == 0 ? UInt32.MaxValue : (1u << Bits) - 1u;
        }
    }


    /// <summary>
    /// Create BitState 
    /// </summary>
    /// <param name="bits">Up to 32 bit operation must be fastest</param>
    /// <returns></returns>
    public static IBitState CreateBitState(int bits) {
        // Up to 32 bits fit in one word, so the single-field type is chosen.
        if(bits <= 32)
            return new BitState32(bits);

        return new BitStateArr(bits); //less fast
    }

    /// <summary>
    ///  \/ boo \/
    /// CreateBitState(int bits)
    /// </summary>
    public int Bits { get; private set; }
    /// <summary>
    /// u0 is 0 and u1 is 1, the values passed to GetSetBit by the indexer.
    /// </summary>
    protected ushort u0, u1 = 1;

    public BitState(int bits) {
        Bits = bits;
    }

    public bool this[int index] {
        get { return GetBit(index) != 0; }
        // Indexer setter discards the previous value that GetSetBit returns.
        set { GetSetBit(index, value ? u1 : u0); }
    }

    /// <summary>
    /// Count is the fixed bit width, not the number of set bits.
    /// </summary>
    public int Count {
        get { return Bits; }
    }
    public bool IsReadOnly {
        get { throw new NotImplementedException(); }
    }

    public void Add(bool item) {
        throw new NotImplementedException();
    }

    public void Clear() {
        // Clear zeroes every bit; Count stays at Bits.
        ReSetAll();
    }

    public bool Contains(bool item) {
        throw new NotImplementedException();
    }

    public void CopyTo(bool[] array, int arrayIndex) {
        throw new NotImplementedException();
    }

    public IEnumerator<bool> GetEnumerator() {
        throw new NotImplementedException();
    }

    public int IndexOf(bool item) {
        throw new NotImplementedException();
    }

    public void Insert(int index, bool item) {
        throw new NotImplementedException();
    }

    public bool Remove(bool item) {
        throw new NotImplementedException();
    }

    public void RemoveAt(int index) {
        throw new NotImplementedException();
    }

    IEnumerator IEnumerable.GetEnumerator() {
        throw new NotImplementedException();
    }

    public abstract ushort GetFirst();

    /// <summary>
    /// indexing from 0 to Bits.Length
    /// </summary>
    /// <param name="bit"></param>
    /// <returns>Previous value</returns>
    public ushort GetReset(int bit) {
        return GetSetBit(bit, 0);
    }
    public abstract void ReSetAll();
    public abstract void SetAll();

    public abstract void CopyTo(IBitState array, int arrayIndex);
    public abstract  ushort GetBit(int bit);
    /// <summary>
    /// indexing from 0 to Bits.Length
    /// </summary>
    /// <param name="bit"></param>
    /// <param name="val"></param>
    /// <returns>Previous value</returns>
    public abstract ushort GetSetBit(int bit, ushort val);

    public static void TEST() {
        
    }

    /// <summary>
    /// GetFirst is treated as one-based with 0 for none, so bit t-1 is cleared; for t 3 bit 2 is
    /// reset and 3 returned.
    /// </summary>
    public ushort GetResetFirst() {
        var t = GetFirst();
        // Zero means no bit to clear.
        if(t != 0)
            GetReset(t-1);
        return t;
    }
}
