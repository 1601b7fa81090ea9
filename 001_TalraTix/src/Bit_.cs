using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using static TalraTix.String_ext;

/// <summary>
/// FirstBit and LastBit results are 1-based positions, with 0 meaning no bit set. GetBits returns
/// 0-based positions.
/// </summary>
public static class Bit_
{
    #region constants
    const ushort u0 = 0;
    const ushort u1 = 1;

    //65536/100=655.36
    const ushort prc16_1 = 655;
    //65536*0.99=64880.64
    const ushort prc16_99 = 64880;
    const uint M16 = 0xffff, M32 = 0xffffffff, M32_16 = 0xffff0000;
    // per bits counted in array
    const int bits = 10, bits16 = 6;
    /// <summary>
    /// bitMask is 0x3FF, the low 10 bits. bitMaskL16 is 0xFFC0, the top 10 bits of a 16-bit value.
    /// </summary>
    const uint bitMask = (uint)(1 << bits) - 1,
        bitMaskL16 = (uint)(1 << bits) - 1 << bits16;
    static readonly byte[] FirstBit, LastBit;
    static readonly byte[][] BBits;
    #endregion

    public static bool IsBitSet(this IBitState m, int bitIx) => m.GetBit(bitIx) != 0;

    /// <summary>
    /// The returned function moves bit fromBit to position toBit and drops all other bits. For
    /// example, from 3 to 1 maps 8 to 2 and 7 to 0.
    /// </summary>
    public static Func<uint, uint> GetShiftBitFun(this int fromBit, int toBit)
    {
        var fromBM = (uint)(1 << fromBit);
        var shift = fromBit - toBit;
        if (shift <= 0)
            return (v) => ((v & fromBM) << -shift);
        return (v) => ((v & fromBM) >> shift);
    }
    public static void WriteBIG(this BinaryWriter bw, int val) => bw.WriteBIG((uint)val);
    /// <summary>
    /// Big-endian: 0x01020304 is written as bytes 01 02 03 04.
    /// </summary>
    public static void WriteBIG(this BinaryWriter bw, uint val)
    {
        bw.Write((byte)(val >> 24));
        bw.Write((byte)(val >> 16 & 0xff));
        bw.Write((byte)(val >> 8 & 0xff));
        bw.Write((byte)(val & 0xff));
    }
    public static void WriteBIG(this BinaryWriter bw, ushort val)
    {
        bw.Write((byte)(val >> 8));
        bw.Write((byte)(val & 0xff));
    }

    public static ushort GetResetFirst(this IBitState st) => st.GetReset(st.GetFirst());
    /// <summary>
    /// Only 0 gives 0 and only 65535 gives 100. Every other value stays within 1..99, e.g. 300 → 1,
    /// 32768 → 50, 65000 → 99.
    /// </summary>
    public static ushort GetPercent(this ushort val) => (ushort)(
        val > prc16_1 & val < prc16_99 ? Math.Round(100.0 * val / UInt16.MaxValue) :
        val > 0 & val < 65535 ? val <= prc16_1 ? 1 : 99 :
        val == 0 ? 0 : 100
    );
    public static byte GetLowByte(this ushort val, out byte highByte)
    {
        highByte = (byte)(val >> 8);
        return (byte)(val & 0xff);
    }
    public static void DisposeNull(this Timer t0, ref Timer timer) =>
        Interlocked.Exchange(ref timer, null)?.Dispose();

    /// <summary>
    /// The format is as wide as max has digits: max 250 gives "000", so 7 prints as "007".
    /// </summary>
    public static string GetFmt000(this int max) => max <= 0 ? "0"
        : new string('0', max.ToString().Length);
    public static string GetFmt000(this int val, int max) => val.ToString(max.GetFmt000());

    /// <summary>
    /// True when more than one bit is set. 0 and single bits give false, e.g. 6 → true, 4 → false.
    /// </summary>
    public static bool IsBitMulti(this uint val) => ((val - 1) & val) != 0;
    public static bool IsBitMulti(this ushort val) => ((val - 1) & val) != 0;

    /// <summary>
    /// Fisher–Yates: each step swaps the last unshuffled slot with a random index at or below it.
    /// </summary>
    public static void Shuffle<T>(this IList<T> arr, Random rnd = null)
    {
        rnd = rnd is null ? new Random() : rnd;
        var n = arr.Count;
        while (n > 1)
        {
            var k = rnd.Next(n--);
            var temp = arr[n];
            arr[n] = arr[k];
            arr[k] = temp;
        }
    }

    /// <summary>
    /// Sets the bit, or clears it when set is 0, and returns its previous state as 0 or 1. Bit 37
    /// is bit 5 of val[1].
    /// </summary>
    public static ushort GetSetBit(this IList<uint> val, int bit, int set = 1)
    {
        int ix, rem;
        ix = Math.DivRem(bit, 32, out rem);//bit / 32 
        var bv = (uint)(1 << rem);
        var ret = (val[ix] & bv) != 0;
        if (set != 0) val[ix] |= bv; else val[ix] &= ~bv;
        return (ushort)(ret ? 1 : 0);
    }
    public static ushort GetReSetBit(this IList<uint> val, int bit) => val.GetSetBit(bit, 0);
    public static ushort GetBit(this IList<uint> val, int bit)
    {
        int ix, rem;
        ix = Math.DivRem(bit, 32, out rem);//bit / 32 
        return (ushort)(val[ix] >> rem & 1);
    }
    public static void SetBit(this uint[] states, int bit)
    {
        int ix, rem;
        ix = Math.DivRem(bit, 32, out rem);//bit / 32 
        states[ix] |= (uint)(1 << rem);
    }
    public static void ResetBit(this uint[] states, int bit)
    {
        int ix, rem;
        ix = Math.DivRem(bit, 32, out rem);//     bit >> 5;
        states[ix] &= ~(uint)(1 << rem);
    }

    public static bool HasAllBits(this ulong states, ulong bits) => ((states & bits) == bits);
    public static bool HasAnyBit(this ulong states, ulong bits) => ((states & bits) != 0);
    public static bool HasBit(this ulong states, int bit) => ((states >> bit & 1) != 0);
    public static bool HasBit(this uint[] states, int bit)
    {
        int ix, rem;
        ix = Math.DivRem(bit, 32, out rem);//bit / 32 
        return ((states[ix] >> rem & 1) != 0);
    }

    /// <summary>
    /// Position + 1 of the lowest set bit across all words, or 0 when none is set. Bits of word i
    /// start at i*64.
    /// </summary>
    public static ushort GetFirstBit(this IList<ulong> state)
    {
        if (state is null || state.Count == 0) return 0;
        if (state[0] != 0)
            return GetFirstBit(state[0], 0);
        for (int i = 1; i < state.Count; i++)
            if (state[i] != 0)
                return GetFirstBit(state[i], (ushort)(i * 64));
        return 0;
    }
    public static ushort GetFirstBit(this IList<uint> state)
    {
        if (state is null || state.Count == 0) return 0;
        if (state[0] != 0)
            return GetFirstBit(state[0], 0);
        for (int i = 1; i < state.Count; i++)
            if (state[i] != 0)
                return GetFirstBit(state[i], (ushort)(i * 32));
        return 0;
    }

    /// <summary>
    /// Each overload narrows to a half before the 10-bit table lookup. bitIx accumulates the width
    /// skipped.
    /// </summary>
    public static ushort GetFirstBit(this ulong val64, ushort bitIx = 0)
    {
        uint val = (uint)val64;
        if (val == 0)
        {
            if (val64 == 0) return 0;
            val = (uint)(val64 >> 32);
            bitIx += 32;
        }
        return GetFirstBit(val, bitIx);
    }
    public static ushort GetFirstBit(this uint val, ushort bitIx = 0)
    {
        if ((val & M16) == 0)
        {
            if (val == 0) return 0;
            val >>= 16; bitIx += 16;
        }
        return GetFirstBit((ushort)val, bitIx);
    }
    public static ushort GetFirstBit(this ushort val, ushort bitIx = 0)
    {
        uint v2 = val;
        // When the low 10 bits are empty, the lowest bit lies in the top 6. For example, 0x0400
        // gives 1 + 10 = 11.
        if ((v2 & bitMask) == 0)
        {
            if (val == 0) return 0;
            v2 = v2 >> bits; bitIx += bits;
        }
        return (ushort)(FirstBit[v2 & bitMask] + bitIx);
    }
    /// <summary>uint type Last Bit value</summary>
    public static ushort GetLastBit(this uint val, ushort bitIx = 0)
    {
        if ((val & M32_16) == 0)
        {
            if (val == 0) return 0;
        }
        else
        {
            bitIx += 16; val = val >> 16;
        }
        return GetLastBit((ushort)val, bitIx);
    }
    /// <summary>ushort type Last Bit value</summary>
    public static ushort GetLastBit(this ushort val, ushort bitIx = 0)
    {
        uint v2 = val;
        // When bits 6..15 are empty, the highest bit is among the low 6. Otherwise bits 6..15 are
        // shifted into table range, e.g. 0x8000 → 10 + 6 = 16.
        if ((v2 & bitMaskL16) == 0)
        {
            if (val == 0) return 0;
            v2 &= bitMask;
        }
        else { v2 >>= bits16; bitIx += bits16; }
        return (ushort)(LastBit[v2 & bitMask] + bitIx);
    }
    public static void TEST_GetLastBit()
    {
    }

    public static ushort GetFirstBit16(this int val, ushort bitIx = 0) => GetFirstBit((ushort)val, bitIx);

    public static int GetPositiveOr0(this int? val) => val is null || val < 0 ? 0 : (int)val;
    public static int GetPositiveOr0(this int val) => val < 0 ? 0 : val;
    public static float GetPositiveOr0(this float val) => val > 0 ? val : 0;

    /// <summary>
    /// 0-based positions of the set bits, each plus bit0; e.g. 0x401 → [0, 10]. The short path
    /// hands out the shared table array, so callers must not change it. For 0 it is empty
    /// regardless of bit0.
    /// </summary>
    public static IReadOnlyList<byte> GetBits(this uint val, int bit0 = 0)
    {
        if (val == 0 | ((val & ~bitMask) == 0 & bit0 == 0)) return BBits[val];

        var res = new List<byte>();
        for (; val != 0; val >>= bits)
        {
            if ((val & bitMask) != 0) res.AddRange(BBits[val & bitMask].Select(b => (byte)(b + bit0)));
            bit0 += bits;
        }
        return res;
    }
    /// <summary>
    /// Tables cover every 10-bit value. BBits lists the 0-based set bits; FirstBit and LastBit hold
    /// the 1-based lowest and highest bit, or 0 for value 0.
    /// </summary>
    static Bit_()
    {
        FirstBit = new byte[1 << bits];
        LastBit = new byte[1 << bits];
        BBits = new byte[1 << bits][];

        for (int i = 0; i < BBits.Length; i++)
        {
            var l = new List<byte>();
            var f = (uint)i;
            byte j = 0;
            for (; f != 0; f >>= 1)
            {
                if (f.HasBit(0)) l.Add(j);
                j++;
            }
            BBits[i] = l.ToArray();
        }

        for (int i = 0; i < FirstBit.Length; i++)
        {
            int f = 0, l = 0, l2 = 0;
            uint v = (uint)i;
            var i1 = 0; var i2 = bits;
            // Scans from both ends at once, clearing each bit found. Stops when both ends are
            // found or no bits remain.
            while (v != 0 & (f == 0 | l == 0))
            {
                if (v.HasBit(i1))
                {
                    l2 = i1 + 1;
                    f = f == 0 ? l2 : f;
                    v &= ~((uint)(1 << i1));
                }
                if ((l == 0) && v.HasBit(i2))
                {
                    l = i2 + 1;
                    v &= ~((uint)(1 << i2));
                }
                i1++; i2--;
            }
            // A single set bit is cleared at the first find, so the other end takes the same
            // position; e.g. 0x200 gives 10 for both.
            f = f == 0 ? l : f;
            l = l == 0 ? l2 : l;
            FirstBit[i] = (byte)f;
            LastBit[i] = (byte)l;
        }
    }
}
