using System;
using System.Linq;

namespace TalraTix {
    /// <summary>
    /// Maps bit positions of a source word onto positions of a result word, with the pair lists
    /// kept as offsets relative to their lowest bit.
    /// </summary>
    public abstract class MapBits : IMapBits {
        /// <summary>constructor.</summary>
        /// fs: list of  bits, that cause the corresponding bit in ts set.
        public MapBits(fts_ fs, fts_ ts) {
            // Each from position needs exactly one to position, so both lists must have the same
            // length.
            if (fs.Arr.Length != ts.Arr.Length) throw new Exception("fs.Arr.Length != ts.Arr.Length");
            Fs = fs;
            Ts = ts;
        }
        public readonly fts_ Fs;
        public readonly fts_ Ts;
        /// <summary>Array with pairs of bits offsets (from and to).
        /// F bits: from -> to positions, zero based.
        /// T bits: written to this byte[] from -> to positions, zero based.</summary>
        public static void GetFts(ushort[] fts, out fts_ fs, out fts_ ts) {
            // Sorting the packed values orders the pairs by from bit, because the from bit sits in
            // the high byte; each Map relies on this order to find its run of pairs.
            Array.Sort(fts);
            fs = new fts_(fts.Select(x => (x >> 8) & 0xff).ToArray());
            ts = new fts_(fts.Select(x => x & 0xff).ToArray());
        }
        /// <summary> Array with pairs of bits offsets (from and to).
        /// F bits: from -> to positions, zero based.
        /// T bits: written to this byte[] from -> to positions, zero based.</summary>
        public static void GetFtsR(ushort[] fts, out fts_ fs, out fts_ ts) {
            // The reverse form reads the high byte as the to bit and sorts by the low byte, so the
            // pairs still end up ordered by from bit.
            Array.Sort(fts, (o1, o2) => (o1 & 0xff).CompareTo(o2 & 0xff));
            ts = new fts_(fts.Select(x => (x >> 8) & 0xff).ToArray());
            fs = new fts_(fts.Select(x => x & 0xff).ToArray());
        }
        public abstract uint GetMap(uint val, bool ignoreOutOfRange = false);
        public int Length => Fs.Arr.Length;
        public int GetF(int ix) => Fs.Arr[ix];
        public int GetT(int ix) => Ts.Arr[ix];

        public static IMapBits GetMapBits(ushort[] fts, int cashBits = 8) => _getMapBits(fts, false, cashBits);
        public static IMapBits GetMapBitsR(ushort[] fts, int cashBits = 8) => _getMapBits(fts, true, cashBits);
        private static IMapBits _getMapBits(ushort[] fts, bool reverse = false, int cashBits = 8) {
            fts_ fs, ts;
            if(reverse) GetFtsR(fts, out fs, out ts);
            else       GetFts(fts, out   fs, out   ts);
            // The span of the to bits picks the smallest storage type for the cached results, e.g.
            // to bits 3..12 give Bits 10 and a ushort cache.
            var Tbits = ts.Bits;
            if (Tbits <= 8) {
                return new MapBits<byte>(fs, ts, u => (byte)u, b => b, cashBits);
            } else if (Tbits <= 16) {
                return new MapBits<ushort>(fs, ts, u => (ushort)u, b => b, cashBits);
            } else if (Tbits <= 32) {
                return new MapBits<uint>(fs, ts, u => (uint)u, b => b, cashBits);
            }
            throw new NotImplementedException("GetMapBits > 32, bits " + Tbits);
        }

        public static void TEST() {
        }
        /// <summary>
        /// Holds one side of the pairs rebased to its lowest bit, with the mask over the full span
        /// from the lowest to the highest bit.
        /// </summary>
        public class fts_ {
            public readonly int[] Arr;
            public readonly int Bit0;
            public readonly int Bits;
            public readonly uint M;
            public readonly uint M0;
            /// <summary>
            /// Bits: number of bits with continuos range: 0..31
            /// Bit0: starting bit of mask 
            /// M: bit mask 
            /// Mo: bitmask inverted </summary>	
            public fts_(int[] arr) {
                var min = int.MaxValue;
                // Positions are never negative, so starting max at zero is enough.
                var max = 0;
                Arr = new int[arr.Length];
                for (int i = 0; i < Arr.Length; i++) {
                    var max_ = Arr[i] = arr[i];
                    // Positions must be 0..31 so the masks fit into a uint.
                    if (max_ >= 32) throw new Exception();
                    min = Math.Min(max_, min);
                    max = Math.Max(max_, max);
                }
                Bit0 = min;
                Bits = max - min + 1;
                // The shift is only valid below 32 bits; a full 32 bit span uses all ones instead,
                // e.g. bits 4..7 give Bits 4 and M 0xF0.
                M = (uint)(Bits < 32 ? (((1 << Bits) - 1) << Bit0) : -1);
                M0 = 0xffffffffu ^ M;
                // Rebasing lets GetMap shift the value down by Bit0 and index the caches from
                // zero.
                if (Bit0 > 0) for (int i = 0; i < Arr.Length; i++) Arr[i] -= Bit0;
            }
        }


    }

    /// <summary>
    /// Splits the source span into chunks of cashBits bits, each with a precomputed table, so a
    /// mapping takes one lookup per chunk.
    /// </summary>
    public class MapBits<T> : MapBits {
        // if the number val to be mapped is in range 2^nLSB it can imlemented in fast mode by array with the precalced data 
        readonly Func<uint, T> U2T;
        readonly Func<T, uint> T2U;

        readonly Map[] Maps;

        /// <summary>constructor.</summary>
        /// <param name="fs">list of pairs of bits, that cause the corresponding bit in ts set. e.g  {3,1,2,1}, for reordering the bits 3,2 to bits 1,1</param>
        /// <param name="ts">list of pairs of bits, that are set be the corresponding bit bit in fs, {3,1,2,1}, for reordering the bits 1,2 to 1,3</param>
        internal MapBits(fts_ fs, fts_ ts, Func<uint, T> u2T, Func<T, uint> t2U, int cashBits = 8)
            : base(fs, ts) {
            U2T = u2T;
            T2U = t2U;
            // For a 20 bit span and cashBits 8 this gives three chunks of 8, 8 and 4 bits.
            Maps = new Map[(int)Math.Ceiling(Fs.Bits / (double)(cashBits))];
            var from0 = 0;
            var left = Fs.Bits;
            for (int i = 0; i < Maps.Length; i++) {
                var cBits = Math.Min(left, cashBits);
                Maps[i] = new Map(this, from0, cBits);
                from0 += cBits;
                left -= cBits;
            }
        }
        public override uint GetMap(uint val, bool ignoreOutOfRange = false) {
            // With ignoreOutOfRange, bits outside the source span are dropped; otherwise any such
            // bit throws.
            if (ignoreOutOfRange) val &= Fs.M;
            else if ((val & Fs.M0) != 0) throw new ArgumentOutOfRangeException(this + "GetMap " + val);
            val >>= Fs.Bit0;
            var res = 0u;
            foreach (var map in Maps) {
                res |= map.GetMap(val);
            }
            // Table results are relative to the lowest to bit and are shifted back into place
            // here.
            return res << Ts.Bit0;
        }

        public override string ToString() => GetType().Name + "[]";

        private class Map {
            public readonly int M;
            public readonly int Bit0;
            public readonly int Bits;
            public readonly T[] Cash;
            public readonly MapBits<T> MBits;
            public Map(MapBits<T> mBits, int bit0, int bits) {
                MBits = mBits;
                Bit0 = bit0;
                Bits = bits;
                // A table has 2^bits entries, so each chunk's cost grows with cashBits.
                M = (1 << bits) - 1;
                Cash = new T[1 << bits];
                var fr1 = -1;
                var fr2 = 0;
                // Because the pairs are sorted by from bit, the pairs of this chunk form one run
                // fr1..fr2 and the scan can stop at the first bit past the chunk.
                for (int j = 0; j < mBits.Length; j++) {
                    var f = MBits.GetF(j);
                    if (f >= bit0) {
                        if (f >= bit0 + bits) break;
                        fr2 = j + 1;
                        if (fr1 == -1) fr1 = j;
                    }
                }
                for (int i = 0; i < Cash.Length; i++) {
                    // The index is shifted to the chunk's position so each pair's absolute from
                    // offset can be tested directly.
                    var u_init = (uint)(i << bit0);
                    var u_res = 0u;
                    // A chunk with no pairs keeps fr1 at -1 and fr2 at 0, so the loop runs zero
                    // times and every entry stays 0.
                    for (int j = Math.Max(fr1, 0); j < (fr2); j++) {
                        var f = MBits.GetF(j);
                        var t = MBits.GetT(j);
                        u_res |= (((u_init >> f) & 1u) << t);
                    }
                    Cash[i] = MBits.U2T(u_res);
                }
            }
            public uint GetMap(uint val) => MBits.T2U(Cash[(val >> Bit0) & M]);
        }

    }


}
