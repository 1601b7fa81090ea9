/*
 * Holds four banks of signals addressed by 1-based numbers: digital in D, analog ushorts in A,
 * strings in S and 32-bit values in L. Setters enqueue a Sig_ and raise SigsChanged. GetNext
 * applies one queued entry to its bank and returns it packed into a uint. SP_ takes over
 * SigsChanged, drains the queue through GetNext and raises SigChanged for each entry.
 */
using Crestron.SimplSharp;
using System;
using System.Collections.Concurrent;

namespace TalraTix {
    public class RXSigs_ {
        public readonly IBitState D;
        public readonly ushort[] A;
        public readonly string[] S;
        public readonly uint[] L;
        public event EventHandler<Sig_> SetISig;
        public void OnSetISig(byte dasl, ushort num, uint val, string sval) {
            var x = new Sig_(dasl, num, val, sval);
            // Wraps the arguments in a Sig_ and raises SetISig through AM.Task.
            AM.Task(x, i => SetISig(this, i), ToString() + "OnSetISig");
        }
        public void OnSigsChanged() => AM.Task(SigsChanged, ToString() + "OnSigsChanged");
        /// <summary>
        /// Starts as a no-op. SP_ replaces it with its drain handler.
        /// </summary>
        public Action SigsChanged = () => { };
        public string ID = "0";
        public readonly ConcurrentQueue<Sig_> Sigs = new ConcurrentQueue<Sig_>();
        public RXSigs_(int d, int a = 0, int s = 0, int l = 0) {
            D = BitState.CreateBitState(d);
            A = new ushort[a];
            S = new string[s];
            L = new uint[l];
        }
        /// <summary>
        /// Getters read index num-1. GetS turns a null entry into an empty string.
        /// </summary>
        public ushort GetD(ushort num) => D.Get(num - 1, this).ToCres();
        public ushort GetA(ushort num) => A.Get(num - 1, this);
        public string GetS(ushort num) => S.Get(num - 1, this) ?? "";
        public uint GetL(ushort num) => L.Get(num - 1, this);

        /// <summary>
        /// Setters only queue; the bank changes when GetNext applies the entry. The first Sig_
        /// argument is the type code: 0 digital, 1 analog, 2 string, 3 32-bit.
        /// </summary>
        public void SetD(ushort num, ushort val) {
            Sigs.Enqueue(new Sig_(0, num, val));
            OnSigsChanged();
        }
        public void SetA(ushort num, ushort val) {
            Sigs.Enqueue(new Sig_(1, num, val));
            OnSigsChanged();
        }
        public void SetS(ushort num, string valS) {
            Sigs.Enqueue(new Sig_(2, num, 0, valS));
            OnSigsChanged();
        }

        public void SetL(ushort num, uint val) {
            Sigs.Enqueue(new Sig_(3, num, val));
            OnSigsChanged();
        }

        /// <summary>
        /// A digital entry stores true for any nonzero value. Returns the entry's Next word, or 0
        /// when the queue is empty or applying the entry threw; that 0 ends the SP_ drain loop.
        /// </summary>
        public uint GetNext() {
            try {
                if (Sigs.TryDequeue(out Sig_ r)) {
                    var i = r.Num - 1;
                    switch (r.DASL) {
                        case 0: D[i] = r.Val != 0; break;
                        case 1: A[i] = (ushort)r.Val; break;
                        case 2: S[i] = r.SVal; break;
                        case 3: L[i] = r.Val; break;
                        default: throw new Exception("Invalid DASL " + r.DASL);
                    }
                    return r.Next;
                }
            } catch (Exception e) {
                AM.Ex(e, ToString() + "GetNext()");
            }
            return 0;
        }

        public override string ToString() => GetType().Name + "[" + ID + "]";

        public class SP_ {
            public readonly RXSigs_ dev;
            public event EventHandler<Sig_> SigChanged;
            private void OnSigChanged(byte dASL, ushort num, uint val = 0, string sVal = "") {
                var x = new Sig_(dASL, num, val, sVal);
                AM.Notice(ToString() + "OnSigChanged " + x);
                if (SigChanged != null) SigChanged(this, x);
            }
            private readonly AMSafeBase FnP_sync;
            public SP_(RXSigs_ rxSigs) {
                FnP_sync = new AMSafeBase("");
                dev = rxSigs;
                // Assignment, not +=, so this replaces any earlier handler on the same RXSigs_.
                dev.SigsChanged = FnSigsChanged;
            }
            private void FnSigsChanged() {
                FnP_sync.DoAsync(_fnSigsChanged, this, "FnSigsChanged");
            }
            private void _fnSigsChanged() {
                for (uint i = dev.GetNext(); i != 0; i = dev.GetNext()) {
                    ushort val;
                    // The low 14 bits of the high word are the number and its top 2 bits are the
                    // type code. For example, 0x4005012C gives number 5, type 1, value 300.
                    ushort num = (ushort)(HighWord(i) & 0x3fff), it = (ushort)((RotateRight(HighWord(i), 14)) & 0x3);
                    switch (it) {
                        case 0:
                            val = LowWord(i);
                            // A digital value above 1 is reported as a pulse: first the inverted
                            // low bit, then, after 1 ms, the low bit itself. For example, 2 gives
                            // 1 then 0.
                            if (val > 1) {
                                OnSigChanged(0, num, (ushort)((val & 1) ^ 1));
                                AM.Sleep(1);
                            }
                            OnSigChanged(0, num, (ushort)(val & 1));
                            continue;
                        case 1:
                            val = LowWord(i);
                            OnSigChanged(1, num, val);
                            continue;
                        case 2:
                            // Only 16 bits of value travel in the word, so strings and 32-bit
                            // values are read back from the banks, which GetNext has just updated.
                            OnSigChanged(2, num, 0, dev.GetS(num));
                            continue;
                        case 3:
                            var l = dev.GetL(num);
                            OnSigChanged(3, num, l);
                            continue;
                        default:
                            AM.Warn($"FnSigsChanged wrong it {it}");
                            break;
                    }
                }
            }
            ushort HighWord(uint x) => (ushort)((x >> 16) & 0xffff);
            ushort LowWord(uint x) => (ushort)(x & 0xffff);
            ushort RotateRight(int x, int bits) => (ushort)(x >> bits);
        }

        public class Sig_ {
            /// <summary>
            /// Holds the type code in the top 2 bits and the number in the low 14 bits. Numbers are
            /// therefore limited to 0..16383, and a type code is kept modulo 4.
            /// </summary>
            private ushort _DASLNum;
            public uint Val;
            public string SVal;
            private const int DASL_BITS = 2;//number of dASL bits
            private const int DASL_SHIFT = (8 * sizeof(ushort) - DASL_BITS);    //dASL bits in high dword
            private const uint DASL_MASK0 = (uint)((1 << DASL_BITS) - 1);  //      [b0..b5]: 2-bits
            private const uint DASL_MASK = DASL_MASK0 << DASL_SHIFT;       //[1100 0000 0000 0000]
            private const uint NUM_MASK = 0xffff ^ DASL_MASK;           //[0011 1111 1111 1111]
            /// <summary>
            /// Packs the code and number into the high word and the low 16 bits of Val into the low
            /// word. For example, DASL 1, Num 5 and Val 300 give 0x4005012C.
            /// </summary>
            public uint Next => ((uint)_DASLNum << 16) | (Val & 0xffff);
            public byte DASL {
                get => (byte)(_DASLNum >> DASL_SHIFT);
                // Each setter masks its input and keeps the other field's bits, so the two fields
                // can be set in either order.
                set => _DASLNum = (ushort)((_DASLNum & NUM_MASK) | ((value & DASL_MASK0) << DASL_SHIFT));
            }
            public ushort Num {
                get => (ushort)(_DASLNum & NUM_MASK);
                set => _DASLNum = (ushort)((_DASLNum & DASL_MASK) | value & NUM_MASK);
            }
            public Sig_(byte dASL, ushort num, uint val = 0, string sVal = "") {
                DASL = dASL;
                Num = num;
                Val = val;
                SVal = sVal;
            }
            public override string ToString() {
                switch (DASL) {
                    case 0: return $"Sig_ D[{Num}]: {(Val & 1)}";
                    case 1: return $"Sig_ A[{Num}]: {(ushort)Val}";
                    case 2: return $"Sig_ S[{Num}]: {SVal}";
                    case 3: return $"Sig_ L[{Num}]: {Val}";
                    default:
                        return "wrong DASL: " + DASL;
                }
            }
        }
    }
}
