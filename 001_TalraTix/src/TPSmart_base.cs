/*
 * Builds the signals for a list or modal panel control of up to MaxItems items. Each item gets
 * visibility, enable and text inputs and its own D/A/S blocks of stepD/stepA/stepS signals, and
 * the control has shared Clicked, IsMoving, ScrollTo and SetNoOfItems signals. Base numbers come
 * from the RefDASenVis row picked by the list type, or from offsets the caller passes, and item
 * ix's block starts at base + ix * step. The constructor creates the input signals and then calls
 * GetInputs to lay out the D/A/S blocks. The setters and GetD/GetA/GetS all turn an item and
 * sub-item into the same flat index, and Item_base subclasses bind their attributed fields to one
 * item's block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TalraTix
{
    public class TPSmart_base : TPSmart_base0
    {
        /// <summary>
        /// Upper bound on items: it sizes vis, en, txt and each D/A/S block, and SetNumberOfItems
        /// clamps to it.
        /// </summary>
        public int MaxItems;
        public readonly char ListType;
        /// <summary>
        /// Base signal numbers for the D, A, S, enable and visibility groups, plus the per-item
        /// block sizes; after construction each step is at least 1.
        /// </summary>
        public readonly uint d0, a0, s0, en0, vis0, stepD, stepA, stepS;
        // -------------
        public const string RefTypes = "RD";//list/modal
        /// <summary>
        /// One row per character of RefTypes, in the same order; columns 5 and 6 give the ScrollTo
        /// and SetNoOfItems numbers. For an 'R' list, item x's visibility signal is 2010 + x.
        /// </summary>
        private static readonly uint[][] RefDASenVis = new uint[][] {
            //D    A    S    En   vis  scrTo   setNo
            new uint[]{ 4010,10  ,10  ,10  ,2010 ,1      ,2      },
            new uint[]{ 10  , 10 ,10  ,2010,4010  ,2      ,3      },
                  };

        public readonly Sig2D[] vis, en;
        public readonly Sig2S[] txt;
        public readonly Sig2A SetNoOfItems, ScrollTo;
        public readonly Sig2DI IsMoving;
        public readonly Sig2AI Clicked;
        /// <summary>
        /// Bit i holds the last enable state asked for item i through SetEnable(ulong).
        /// </summary>
        private ulong _enableM;
        /// <summary>
        /// Inputs[0], [1] and [2] are the D, A and S blocks from GetInputs, each indexed by item *
        /// step + subItem.
        /// </summary>
        public readonly ISig2[][] Inputs;

        public TPSmart_base(TPBase tp, uint id, int maxItems, char listType,
            uint stepD =0, uint stepA =0, uint stepS =0,
            uint[] offsets =null
            ) : base(tp, id)
        {
            try
            {
                ListType = listType;
                MaxItems = maxItems;
                // A step of 0 becomes 1, so each item owns at least one signal of each type.
                this.stepD = Math.Max(1, stepD);
                this.stepA = Math.Max(1, stepA);
                this.stepS = Math.Max(1, stepS);

                // A list type not found in RefTypes gives IndexOf -1, the array access throws, and
                // the catch below logs it and rethrows.
                uint[] deVt = offsets ?? RefDASenVis[RefTypes.IndexOf(listType)];
                // An offsets array passed by the caller needs at least seven entries in the column
                // order of RefDASenVis, since indices 5 and 6 are read below.
                d0 = deVt[0];
                a0 = deVt[1];
                s0 = deVt[2];
                en0 = deVt[3];
                vis0 = deVt[4];

                // Item x's visibility input is numbered vis0 + x, e.g. 2013 for item 3 of an 'R'
                // list; en and txt follow the same pattern with en0 and s0.
                vis = AM.ArrayOf(
                    x => IDAS_e.Set2D(Sigs_I, ID + $"[{x}].vis", x + (int)vis0, this),
                    maxItems);
                en = AM.ArrayOf(
                    x => IDAS_e.Set2D(Sigs_I, ID + $"[{x}].en", x + (int)en0, this),
                    maxItems);
                txt = AM.ArrayOf(
                    x => IDAS_e.Set2S(Sigs_I, ID + $"[{x}].txt", x + (int)s0, this)
                    , maxItems);
                Clicked = IDAS_e.Set2AI(Sigs_O, ID + ".Clicked", 0, this);

                IsMoving = IDAS_e.Set2DI(Sigs_O, ID + ".IsMoving", 0, this);
                ScrollTo = IDAS_e.Set2A(Sigs_I, ID + ".ScrollTo", (int)deVt[5], this);
                SetNoOfItems = IDAS_e.Set2A(Sigs_I, ID + ".SetNoOfItems", (int)deVt[6], this);
                // The item count starts at MaxItems, so MaxM covers every item until
                // SetNumberOfItems lowers it.
                SetNoOfItems.Val = MaxItems;

                // Runs last because it needs the steps, base numbers and MaxItems set above.
                Inputs = GetInputs();
            }
            catch (Exception ex) { AM.Ex(ex, this + "()"); throw; }
        }

        /// <summary>
        /// return [D,A,S][d,a,s*MaxItems]
        /// </summary>
        /// <returns></returns>
        public ISig2[][] GetInputs()
        {
            var stDAS = new uint[]{ stepD, stepA, stepS};
            var dasOF = new uint[]{ d0, a0, s0};
            var sigC = new Func<string, int, ISig2>[]{
                (id, ix)=> new Sig2D(id, ix),
                (id, ix)=> new Sig2A(id, ix),
                (id, ix)=> new Sig2S(id, ix),};
            var I = new ISig2[3][];
            for (int i = 0; i < 3; ++i) {
                int step = (int)stDAS[i];
                int offs = (int)dasOF[i];
                // Block i holds step * MaxItems signals. Signal d of item u sits at slot u * step
                // + d and is numbered slot + base: with stepA 2 and a0 10, item 3 sub 1 is slot 7,
                // number 17, id ending "A[3][1]".
                var sig = I[i] = new ISig2[step * MaxItems];
                if (step != 0) {
                    var idL = ID + "DAS".Substring(i, 1);
                    for (int u = 0; u < MaxItems; ++u) {
                        for (int d = 0; d < step; ++d) {
                            int x = u * step + d;
                            sig[x] = sigC[i]($"{idL}[{u}][{d}]", x + offs);
                        }
                    }
                    // The block is also appended to the Sigs_I list for the same type.
                    Sigs_I[i].AddRange(sig);
                }
            }
            return I;
        }

        /// <summary>
        /// Clamps len to MaxItems with a warning, writes it to SetNoOfItems and returns the count
        /// actually used.
        /// </summary>
        public int SetNumberOfItems(int len)
        {
            if (len > MaxItems) {
                AM.Warn($"{this}SetNumberOfItems {len} > MaxItems {MaxItems}");
                len = MaxItems;
            }
            SetNoOfItems.SetVal(len);
            return len;
        }

        /// <summary>
        /// One bit per current item: with 5 items, (1 &lt;&lt; 5) - 1 = 0x1F.
        /// </summary>
        public ulong MaxM { get => (1UL << SetNoOfItems.Val) - 1UL; } //max NO of true bits (= NoOfItems)
        /// <summary>
        /// Keeps only the bits of current items, and returns the full mask when none are left: with
        /// 5 items, 0x40 becomes 0x1F.
        /// </summary>
        public ulong GetMnoZero(ulong m) //if zero - returns maxMask (0 not allowed)
        {
            if ((m &= MaxM) != 0UL)
                return m;
            return MaxM;
        }

        // -------- visibility section -----------------------------------------
        public void SetVisible(int ix, bool val)//Set vis[]
        {
            vis[ix].SetVal(val);
        }
        //set and get visibleMask (bits correspondent to no of items)
        public ulong VisibleM { get; private set; } = 0;
        /// <summary>
        /// Bit i drives vis[i] for all MaxItems items, so bits past the current item count still
        /// apply: 0b101 shows items 0 and 2 and hides the rest.
        /// </summary>
        public void SetVisibleM(ulong visibleM)
        {
            VisibleM = visibleM;
            for (int i = 0; i < vis.Length; ++i) {
                vis[i].SetVal((int)visibleM & 1);
                visibleM >>= 1;
            }
        }
        // -------- END visibility section -------------------------------------

        // -------- enable section ---------------------------------------------
        public ulong EnableM { get => _enableM; }
        public void SetEnable(int ix, bool en)//Set en[]
        {
            this.en[ix].SetVal(en);
        }
        /// <summary>
        /// Writes en[i] from bit i only for the first SetNoOfItems.Val items, so later en[] signals
        /// keep their values; _enableM still stores the whole mask.
        /// </summary>
        public void SetEnable(ulong enableM)
        {
            _enableM = enableM;
            for (int i = 0; i < SetNoOfItems.Val; ++i) {
                en[i].SetVal((int)enableM & 1);
                enableM >>= 1;
            }
        }

        // -------- Modal list Set FB ---------------
        //subItemIx - for cells containing more then one sig
        public void SetD(bool val, int itemIx, int subItemIx = 0)//Modal/List Set Digital Feedback
        {
            // The flat index is itemIx * stepD + subItemIx, the layout GetInputs uses; a subItemIx
            // of stepD or more reaches into the next item's slots.
            ISig2_ext.SetD(Inputs, val, itemIx * (int)stepD + subItemIx);
        }
        public void SetA(int val, int itemIx, int subItemIx = 0)//Modal/List Set Analog Feedback
        {
            ISig2_ext.SetA(Inputs, val, itemIx * (int)stepA + subItemIx);
        }
        public void SetS(string val, int itemIx, int subItemIx = 0)//Modal/List Set Serial Feedback
        {
            ISig2_ext.SetS(Inputs, val, itemIx * (int)stepS + subItemIx);
        }

        private string getOSigID(string DASnum)
        {
            // Adds a "." separator unless ID already ends in ']', '_' or '.': ID "L1" gives
            // "L1.OD3", while "L1[2]" gives "L1[2]OD3".
            return ID + ("]_.".IndexOf(ID[ID.Length - 1]) == -1 ? "." : "") + DASnum;
        }

        //Get output button press
        public ISig2 GetD(int itemIx, int subItemIx = 0)
        {
            // Output numbers start at 1: item 2, sub 0 with stepD 3 gives index 6 and number 7. An
            // existing Sigs_O entry with that number is returned, otherwise a new Sig2D named
            // through getOSigID.
            int inx = itemIx * (int)stepD + subItemIx;
            uint num = (uint)(inx + 1);
            if (!Sigs_O[(int)SigType_e.D].TryGetValue(num, out var sig))
                sig = new Sig2D(getOSigID("OD" + num.ToString()), inx, num, null, this);
            return sig;
        }
        public ISig2 GetA(int itemIx, int subItemIx = 0)
        {
            // Same numbering as GetD, using stepA and the analog outputs.
            int inx = itemIx * (int)stepA + subItemIx;
            uint num = (uint)(inx + 1);
            if (!Sigs_O[(int)SigType_e.A].TryGetValue(num, out var sig))
                sig = new Sig2A(getOSigID("OA" + num.ToString()), inx, num, null, this);
            return sig;
        }
        public ISig2 GetS(int itemIx, int subItemIx = 0)
        {
            int inx = itemIx * (int)stepS + subItemIx;
            uint num = (uint)(inx + 1);
            if (!Sigs_O[(int)SigType_e.S].TryGetValue(num, out var sig))
                sig = new Sig2S(getOSigID("OS" + num.ToString()), inx, num, null, this);
            return sig;
        }


        public override string ToString()
        {
            return GetType().Name + " " + ID;
        }

        // -------------- class Item_base
        // the basic method implementation for the IDAS interfase
        // be sure to inherit the List Modal items by Item_base
        public abstract class Item_base : IDAS
        {
            /// <summary>
            /// Each entry's Key % 3 selects D, A or S, and its field carries a SigAttr that gives
            /// the signal number inside the item's block.
            /// </summary>
            public abstract KeyValuePair<int, FieldInfo>[] SigFields { get; }
            public object UserObject;
            public TPSmart_base Owner;
            /// <summary>
            /// Item index; it picks this item's vis, en and txt entries and the start of its
            /// blocks.
            /// </summary>
            public int IX;

            public string ID { get => Owner.ID + $"[{IX}]"; }

            protected Item_base(TPSmart_base owner, int ix)
            {
                Owner = owner;
                IX = ix; //It is mandatory the enherit classer constructor prototipe is (owner,ix)
                // Fields are bound from this item's block starts: with d0 4010 and stepD 2, item
                // 3's D block starts at 4016.
                IDAS_e.SetSigFields(this, SigFields, owner.Sigs_I, owner.Sigs_O, new uint[] {
                        owner.d0 + (uint)ix * owner.stepD,
                        owner.a0 + (uint)ix * owner.stepA,
                        owner.s0 + (uint)ix * owner.stepS,
                    });
                // Checked only for item 0. A SigAttr number above the step for its type throws,
                // e.g. stepA 2 with SigAttr(3) gives "AStep 2 < sigNum 3"; First throws if a field
                // has no SigAttr.
                if (ix == 0) {
                    uint[] dasST = new uint[] { owner.stepD, owner.stepA, owner.stepS };
                    foreach (var fi in SigFields) {
                        var dasIx = fi.Key % 3;
                        var st = dasST[dasIx];
                        var sigNum = (uint)fi.Value.CustomAttributes.First(x => x.AttributeType == typeof(SigAttr)).ConstructorArguments[0].Value;
                        if (sigNum > st)
                            throw new Exception("DAS".Substring(dasIx, 1) + $"Step {st} < sigNum {sigNum}");
                    }
                }
            }

            public Sig2D Visible_sig { get => Owner.vis[IX]; }
            public Sig2D Enabled_sig { get => Owner.en[IX]; }
            public Sig2S TextFB_sig { get => Owner.txt[IX]; }
            /// <summary>
            /// Reads true when the item's vis signal is nonzero, and a write goes straight to that
            /// signal.
            /// </summary>
            public bool Visible
            {
                get => Visible_sig.Val != 0;
                set => Visible_sig.SetVal(value);
            }
            public bool Enabled
            {
                get => Enabled_sig.Val != 0;
                set => Enabled_sig.SetVal(value);
            }

            public string TextFB
            {
                get => TextFB_sig.ValS;
                set => TextFB_sig.SetVal(value);
            }
        } //class Item_base !!!
    }
}
