/*
 * Connects the library's D/A/S signals to a tri-list endpoint that is reached only through
 * delegate properties: setters for its inputs, getters for its inputs and outputs, and a
 * SigChangeActions whose Received event reports changes. TriListConsumer fills those delegates
 * with placeholders that only warn until real ones are assigned. The Bind extension wires a SigIO
 * both ways: one side's changes go out through the setters, and the other side is filled from the
 * getters and from Received. UShortTX/UShortRX and the ignoreUShort0 option shift analog values by
 * one so that 0 can mean no value. TriBind_tst loops one server consumer to any number of clients
 * through shared in-memory signals.
 */
using System;
using System.Collections.Generic;

namespace TalraTix
{
    public class TriListConsumer : ITriListConsumer, IDebug2
    {
        public object UserObject;
        /// <summary>
        /// These delegates are the only link to the endpoint; each starts as a warning placeholder
        /// and can be replaced at any time.
        /// </summary>
        public Action<uint, bool> SetProBoolInputSig { get; set; }
        public Action<uint, int> SetProUShortInputSig { get; set; }
        public Action<uint, string> SetProStringInputSig { get; set; }
        public Func<uint, bool> GetProBoolInputSig { get; set; }
        public Func<uint, ushort> GetProUShortInputSig { get; set; }
        public Func<uint, string> GetProStringInputSig { get; set; }
        public Func<uint, bool> GetProBoolOutputSig { get; set; }
        public Func<uint, ushort> GetProUShortOutputSig { get; set; }
        public Func<uint, string> GetProStringOutputSig { get; set; }
        public SigChangeActions ProSigChanged { get; private set; }

        public TriListConsumer(IReg dev) : this(dev.ID, dev) { }

        public TriListConsumer(string id = "", object userObject = null)
        {
            ID = id;
            UserObject = userObject;
            ProSigChanged = new SigChangeActions(id, this);
            SetProBoolInputSig = GetDefaulAction<bool>("SetProBoolInputSig");
            SetProUShortInputSig = GetDefaulAction<int>("SetProUShortInputSig");
            SetProStringInputSig = GetDefaulAction<string>("SetProStringInputSig");
            GetProBoolInputSig = GetDefaulFunc<bool>("GetProBoolInputSig");
            GetProUShortInputSig = GetDefaulFunc<ushort>("GetProUShortInputSig");
            GetProStringInputSig = GetDefaulFunc<string>("GetProStringInputSig");
            GetProBoolOutputSig = GetDefaulFunc<bool>("GetProBoolOutputSig");
            GetProUShortOutputSig = GetDefaulFunc<ushort>("GetProUShortOutputSig");
            GetProStringOutputSig = GetDefaulFunc<string>("GetProStringOutputSig");
        }
        /// <summary>
        /// Placeholder setter: logs that the named delegate is not connected and drops the value.
        /// </summary>
        private Action<uint, V> GetDefaulAction<V>(string fld) =>
            (uint n, V v) => { AM.Warn($"{this}{fld}({n}, {v}) not connected!"); };

        /// <summary>
        /// Placeholder getter: warns and returns default, that is false, 0 or null.
        /// </summary>
        private Func<uint, V> GetDefaulFunc<V>(string fld) =>
            (uint n)=> { AM.Warn($"{this}{fld}({n}) not connected!"); return default; }; 

        public string ID { get; set; }
        public bool Debug { get; set; }


        /// <summary>
        /// bind sig by proNum to xsig
        /// callSetValBind - if true , done in AddSigSetVal add when(callOnSigChanged && legacyNum>0 && legacySig is Sig2) add.OnSig2SetValBind = (Sig2)legacySig;
        /// !!!The xsig.GetValBind = (ss) will be DONE in this function!!!
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="proNum">xpanel index</param>
        /// <param name="sig"></param>
        /// <param name="callSetValBind">is it for the ProSigChanged.AddSigSetVal() prm</param>
        /// <param name="callOnSigChanged">the same</param>
        /// <returns></returns>
        public T BindSig<T>(uint proNum, T sig, bool callSetValBind = true, bool callOnSigChanged = true) where T :ISig2
        {
            // The signal reads its value on demand from the analog output numbered proNum. The
            // delegate property is read at that moment, so a later replacement of
            // GetProUShortOutputSig takes effect.
            uint? pNum = proNum;
            sig.GetValBind = (s) => s.SetValRefresh((int)GetProUShortOutputSig(pNum.Value));
            // Also registers the signal with ProSigChanged under proNum, passing both flags
            // through unchanged.
            ProSigChanged.AddSigSetVal(proNum, sig, callSetValBind, callOnSigChanged);
            return sig;
        }
        public override string ToString() => $"{GetType().Name}[{ID}]";
    } //TriListConsumer

    public static class ITriListConsumer_e
    {
        /// <summary>
        /// Outgoing analog: adds 1 so that 0 stays free, saturating at 0xFFFF; 0 gives 1, while
        /// 0xFFFE and 0xFFFF both give 0xFFFF.
        /// </summary>
        public static ushort UShortTX(this int val) => val < 0xFFFF ? (ushort)(val + 1) : (ushort)0xFFFF;
        public static ushort UShortTX(this ushort val) => val < 0xFFFF ? (ushort)(val + 1) : (ushort)0xFFFF;
        /// <summary>
        /// Incoming analog, the inverse: a value of 0 or less calls nothing, 1 gives 0, and 0xFFFF
        /// or more gives 0xFFFF.
        /// </summary>
        public static void UShortRX(this int val, Action<ushort> act) { if (val > 0) act(val >= 0xFFFF ? (ushort)0xFFFF : (ushort)(val - 1)); }
        public static void UShortRX(this ushort val, Action<ushort> act) { if (val > 0) act(val >= 0xFFFF ? (ushort)0xFFFF : (ushort)(val - 1)); }

        public static string GetIDVal(this SigArr.Item xsig) => $"Pro[{xsig.Num}]: {xsig.Sig.GetValStr()} Sig: {xsig.Sig}";

        /// <summary>
        /// From SigDas OUTPROPUT to ITriList (controlSystem) (AM.Bind)
        /// </summary>
        /// <param name="tri"></param>
        /// <param name="xsig"></param>
        public static void SetProInputSig(this ITriListConsumer tri, SigArr.Item xsig)
        {
            // Signal types other than D, A and S are ignored.
            switch (xsig.Sig.SigType) {
                default: break;
                case SigType_e.D:
                    if (tri.Debug)
                        AM.Notice("SetProInputSig " + xsig.GetIDVal());
                    tri.SetProBoolInputSig(xsig.Num, xsig.Sig.Val != 0);
                    break;
                case SigType_e.A:
                    if (tri.Debug)
                        AM.Notice("SetProInputSig " + xsig.GetIDVal());
                    tri.SetProUShortInputSig(xsig.Num, xsig.Sig.Val);
                    break;
                case SigType_e.S:
                    if (tri.Debug)
                        AM.Notice("SetProInputSig " + xsig.GetIDVal());
                    tri.SetProStringInputSig(xsig.Num, xsig.Sig.ValS);
                    break;
            }
        }

        /// <summary>
        /// Outgoing signals push each change to pro's input setters, and incoming ones pull from
        /// pro's output getters and are written when pro raises Received. Exceptions are logged,
        /// not rethrown, so binding can stop partway with TriListBounded left unset.
        /// </summary>
        public static void Bind(this ITriListConsumer pro, SigIO io, IProcIXF proc, bool ignoreUShort0)
        {
            try {
                //send SigDas to device + extra actions
                var oDAS = io.I;
                var iDAS = io.O;
                Action<SigArr.Item> addActs = (s) => { };//actions, for checks and so on
                // For a local proc, io.I goes out and io.O comes in. Otherwise the roles swap, and
                // each outgoing ISig2I that already has a SetValBind is logged as an error.
                if (!proc.IsLocal) {
                    oDAS = io.O;
                    iDAS = io.I;
                    addActs = (SigArr.Item s) => {
                        if (s.Sig.SetValBind != null && s.Sig is ISig2I)
                            AM.Error($"{pro}.ITriListConsumer.Bind {s.Sig} SetValBind not null");
                    };
                }

                //ignore UShort 0 is designed to solve DMPS3-Xpanel problem
                Action<int, Action<ushort>> uRX = (int u, Action<ushort> a) => a((ushort)u);
                // With ignoreUShort0, an analog value of 0 read from the endpoint is dropped and
                // other values are lowered by one: 5 becomes 4, and 0xFFFF stays 0xFFFF.
                if (ignoreUShort0) {
                    uRX = (int u, Action<ushort> a) => { if (u > 0) a(u >= 0xFFFF ? (ushort)0xFFFF : (ushort)(u - 1)); };
                }

                // Ordered D, A, S to match oDAS.DAS[i].
                var proSetB = new Action<SigArr.Item>[] {
                    (sig) => pro.SetProBoolInputSig(sig.Num, sig.Sig.Val != 0),
                    (sig) => pro.SetProUShortInputSig(sig.Num, sig.Sig.Val),
                    (sig) => pro.SetProStringInputSig(sig.Num, sig.Sig.ValS),
                };
                for (int i = 0; i < oDAS.DAS.Length; ++i) {
                    var act = proSetB[i];
                    foreach (var sig in oDAS.DAS[i].Items) {
                        // Each change sends the signal's current value under its Num to the
                        // matching setter.
                        sig.Sig.SigChanged += new EventHandler((s, e) => {
                            if (pro.Debug)
                                AM.Notice("SetProInputSig " + sig.GetIDVal());
                            act(sig);
                        });
                        addActs(sig);
                    }
                }
                // Incoming signals get their value on demand from the endpoint getter for the same
                // Num.
                foreach (var sig in iDAS.D.Items)
                    sig.Sig.GetValBind = s => s.SetVal(pro.GetProBoolOutputSig(sig.Num), false);
                foreach (var sig in iDAS.A.Items)
                    sig.Sig.GetValBind = s => uRX(pro.GetProUShortOutputSig(sig.Num), v => s.SetVal((int)v, false));
                foreach (var sig in iDAS.S.Items)
                    sig.Sig.GetValBind = s => s.SetVal(pro.GetProStringOutputSig(sig.Num), false);

                //--flow from Xpro to DAS SigChanged
                if (ignoreUShort0)
                    pro.ProSigChanged.Received += (s, e) => {
                        if (pro.Debug)
                            AM.Notice($"{pro}.SigChanged {e.SigType}[{e.Num}] val:{e.Val}, sval:{e.ValS}");
                        // Received numbers start at 1 and GetSigXS takes a 0-based position, so
                        // number 1 maps to slot 0.
                        var sDAS = iDAS.GetSigXS((int)e.SigType, (int)e.Num - 1, pro, "ProSigChanged.Items")?.Sig;
                        if (sDAS != null) 
                            switch (sDAS.SigType) {
                                default: break;
                                case SigType_e.D://D
                                    if (sDAS.Val != e.Val)
                                        sDAS.SetVal(e.Val);
                                    break;
                                case SigType_e.A://A
                                    // Received 5 sets 4; received 0 gives -1 and is ignored;
                                    // 0xFFFF or more stays 0xFFFF. D and S values are written only
                                    // when they differ from the current ones.
                                    int vo = e.Val >= 0xFFFF ? 0xFFFF : e.Val - 1;
                                    if (vo >= 0 && vo != sDAS.Val)
                                        sDAS.SetVal(vo);
                                    break;
                                case SigType_e.S://S
                                    if (sDAS.ValS != e.ValS)
                                        sDAS.SetVal(e.ValS);
                                    break;
                            }
                    };
                else
                    pro.ProSigChanged.Received += (s, e) => {
                        if (pro.Debug)
                            AM.Notice($"{pro}.SigChanged {e.SigType}[{e.Num}] val:{e.Val}, sval:{e.ValS}");
                        // Without the shift, the value and string are written as received.
                        var x = iDAS.GetSigXS((int)e.SigType, (int)e.Num - 1, pro, "ProSigChanged.Items")?.Sig;
                        if (x != null)
                            x.SetVal(e.Val, e.ValS);
                    };

                // Set last, so it is set only when every binding above succeeded.
                io.TriListBounded = pro;
            }
            catch (Exception ex) { AM.Ex(ex, $"{pro}Bind"); }
        }
    }

    /// <summary>
    /// tst only - only for Debug bind purpses
    /// </summary>
    public class TriBind_tst
    {
        public readonly ITriListConsumer Srv;
        public readonly ITriListConsumer[] ClArr;
        public readonly Dictionary<uint, Sig2>[][] Sigs; //Sigs[1/0][D/A/S][9ItmS]
        public object Owner;


        /// <summary>
        /// GetSig's lookup-or-create runs through this via GetCatch.
        /// </summary>
        public readonly AMSafeBase Sync = new AMSafeBase("");

        public TriBind_tst(object owner, ITriListConsumer srv, params ITriListConsumer[] clArr)
        {
            Owner = owner;
            Srv = srv;
            ClArr = clArr;
            // Sigs[0] holds what the server writes and Sigs[1] what the clients write, with one
            // dictionary per D, A and S on each side.
            Sigs = AM.ArraysOf2D(
                (d1, d2) => new Dictionary<uint, Sig2>(),
                2, 3);
            // The server is side 0 and every client is side 1, so all clients share one set of
            // signals and a value set by one client replaces another's.
            SetSigs(Srv, 0);
            for (int i = 0; i < clArr.Length; ++i)
                SetSigs(ClArr[i], 1);
        }
        public override string ToString()
        {
            return GetType().Name + Owner?.ToString();
        }

        private void SetSigs(ITriListConsumer tri, int ioIx)
        {
            // A consumer's inputs go to side ioIx and its outputs are read from the other side,
            // ioIx ^ 1: what the server sets, the clients read as outputs, and the reverse.
            int? iVal = ioIx;
            int? oVal = ioIx ^ 1;
            tri.SetProBoolInputSig = (s, v) => GetSig(s, iVal.Value, 0).SetVal(v);
            tri.GetProBoolInputSig = (s) => GetSig(s, iVal.Value, 0).Val != 0;
            tri.GetProBoolOutputSig = (s) => GetSig(s, oVal.Value, 0).Val != 0;

            tri.SetProUShortInputSig = (s, v) => GetSig(s, iVal.Value, 1).SetVal(v);
            tri.GetProUShortInputSig = (s) => (ushort)GetSig(s, iVal.Value, 1).Val;
            tri.GetProUShortOutputSig = (s) => (ushort)GetSig(s, oVal.Value, 1).Val;

            tri.SetProStringInputSig = (s, v) => GetSig(s, iVal.Value, 2).SetVal(v);
            tri.GetProStringInputSig = (s) => GetSig(s, iVal.Value, 2).ValS;
            tri.GetProStringOutputSig = (s) => GetSig(s, oVal.Value, 2).ValS;
        }

        /// <summary>
        /// Returns the signal numbered s on that side and type, creating it on first use with index
        /// s - 1. A new server-side signal forwards each change to every client's
        /// ProSigChanged.OnReceived, and a client-side one forwards to the server's. That is how a
        /// set on one side becomes a Received event on the other.
        /// </summary>
        private Sig2 GetSig(uint s, int ioIx, int dasIx) =>
            Sync.GetCatch(Sigs[ioIx][dasIx], (d) => {
                if (d.TryGetValue(s, out var sig))
                    return sig;
                sig = new Sig2(this, (SigType_e)dasIx, true, s.ToString(), (int)s - 1, s);
                if (ioIx == 0) {
                    sig.SigChanged += new EventHandler((sender, e) => {
                        for (int i = 0; i < ClArr.Length; ++i)
                            ClArr[i].ProSigChanged.OnReceived(sig);
                    });
                } else {
                    sig.SigChanged += new EventHandler((sender, e) => Srv.ProSigChanged.OnReceived(sig));
                }

                d.Add(sig.Num, sig);
                return sig;
            }, this + "GetInput");

        public static void TEST() //only TEST!!!!
        {
        }
    } //TriBind_tst
}
