using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace TalraTix
{
    public static class ISig2_ext
    {
        #region Setter

        public static int SetValNormal(this ISig2 sig, double n)
        {
            // Clamps to the full 0..65535 range. For example, 0.5 gives Math.Round(32767.5), which
            // is 32768 under the default banker's rounding. 0 or less gives 0, and 1 or more gives
            // 65535.
            var x = n > 0 && n < 1 ? (int)Math.Round(n * 65535) : n <= 0 ? 0 : 65535;
            sig.SetVal(x);
            return x;
        }
        public static int SetValPrc(this ISig2 sig, double prc, int digits = 0)
        {
            int x = 0;
            if (prc > 0 && prc < 100)
            {
                // digits picks a power of ten from pwr10, so it must be 0..6 or the index throws.
                // With digits 0, 25% gives round(16383.75) = 16384. With digits 1, 50% gives
                // 327675, which is above 65535, so the warning below fires and the value is
                // clamped.
                x = (int)Math.Round(pwr10[digits] * prc * 65535 / 100); // with extra digits, normal max 65535, but can be more
                if (x > 65535)
                {
                    AM.Warn(sig + string.Format("ISig2_ext.SetValPrc(prc: {0}, digits: {1}) values will be truncated!", prc, digits));
                    x = 65535;
                }
            }
            else
            {
                // Out-of-range percentages skip the warning and clamp silently: 0 or less gives 0,
                // and 100 or more gives 65535.
                x = prc <= 0 ? 0 : 65535;
            }

            sig.SetVal(x);
            return x;
        }

        #endregion

        #region Getter

        /// <summary>
        /// get normal 0->1
        /// </summary>        
        public static double GetCresNormal(this ISig2 sig, int digits = 0) => sig.Val > 0 && sig.Val < 65535 ? sig.Val / (65535 * pwr10[digits]) : sig.Val > 0 ? 1 : 0;
        /// <summary>
        /// get normal 0-100 percentage, per digits, which x100 for each post decimal
        /// </summary>        
        public static double GetCresPrc(this ISig2 sig, int digits = 0) => sig.Val > 0 && sig.Val < 65535 ? Math.Round(100 * sig.Val / (65535 * pwr10[digits]), digits) : sig.Val <= 0 ? 0 : 100;
        #endregion

        /// <summary>
        /// The switch on Count runs once, when the Func is built. Later the Func reads the list's
        /// current items, so it assumes the count does not change afterwards.
        /// </summary>
        public static Func<int> GetOR(this IList<ISig2> sigs)
        {
            switch (sigs.Count)
            {
                case 0:
                    AM.Error("IDAS_e.GetOR zero list");
                    return () => 0;
                // With one to three sigs the result is the bitwise OR of their values.
                case 1: return () => sigs[0].Val;
                case 2: return () => sigs[0].Val | sigs[1].Val;
                case 3: return () => sigs[0].Val | sigs[1].Val | sigs[2].Val;
                // With four or more sigs the result is the first nonzero value, not a bitwise OR.
                // It is 0 when every sig is 0.
                default: return () => sigs.FirstOrDefault(x => x.Val != 0)?.Val ?? 0;
            }
        }

        /// <summary>
        /// Scale factors indexed by digits, 10^0 to 10^6. Any index outside 0..6 throws.
        /// </summary>
        static readonly double[] pwr10 = new double[] { 1, 10, 100, 1000, 10000, 100000, 1000000 };

        /// <summary>
        /// required from procs setting FB from external, we don't want sig defined in proc to set it's value, set to top sig
        /// continued from iproc.SendVal(ar)/etc, in case FB is inout, proc needs to define atent of sig, so sigs valchange is not ignored
        /// </summary>
        public static T SetValBindFBIsOut<T>(this T sigFB) where T : ISig2FB
        {
            // Out-direction feedback: the FB gets the default binding and the top sig does nothing
            // on set. SetValBindFBIsIn below is the exact mirror of this.
            sigFB.FB.SetValBindDefault();
            sigFB.SetValBindNOP();
            return sigFB;
        }
        public static T SetValBindFBIsIn<T>(this T sigFB) where T : ISig2FB
        {
            sigFB.SetValBindDefault();
            sigFB.FB.SetValBindNOP();
            return sigFB;
        }
        public static T SetValBindDefault<T>(this T sig) where T : ISig2 { sig.SetValBind = Sig2.DEFAULT_BIND; return sig; }
        /// <summary> Either SetValBind == null or is default </summary>        
        public static bool IsDefaultBind(this ISig2 sig) => sig.SetValBind == null || sig.SetValBind == Sig2.DEFAULT_BIND || sig.SetValBind == Sig2.NOP;
        /// <summary> SetValBind is NOP</summary>        
        public static bool IsNopBind(this ISig2 sig) => sig.SetValBind == Sig2.NOP;
        public static void SetSetValBind(this ISig2 sig, Action<int> act, bool doNow = false, bool replaceDefaults = true)
            => sig.SetSetValBindSig(s => act(s.Val), doNow, replaceDefaults);
        public static void SetSetValBindS(this ISig2 sig, Action<string> act, bool doNow = false, bool replaceDefaults = true)
            => sig.SetSetValBindSig(s => act(s.ValS), doNow, replaceDefaults);
        public static void SetSetValBindSig(this ISig2 sig, Action<ISig2> bindAction, bool doNow = false, bool replaceDefaults = true) 
        { 
            // Without replaceDefaults the new action replaces any existing binding outright.
            var b = bindAction;
            if (replaceDefaults)
            {
                // Default and NOP bindings are dropped rather than chained, so they never run
                // after a real handler.
                var oldAction = IsDefaultBind(sig) ? null : sig.SetValBind;
                // The new action runs first and the previous custom binding runs after it. Calling
                // this repeatedly builds a chain, newest first.
                b = s => { bindAction(s); oldAction?.Invoke(s); };
            }
            sig.SetValBind = b;
            // doNow runs the combined chain, so the older bindings fire too.
            if (doNow) b.Invoke(sig);
        }
        /// <summary>
        /// call when Sig.SetValBind is not connected, from defaultbind function</summary>        
        public static void WarnNotConnected(this ISig2 sig) => AM.Warn(sig + "SetValBind(" + sig.GetValStr() + ") not connected!");

        /// <summary> Set binding NOP so it does nothing and doesn't fire defasults/errors
        /// if sig is FB, and wasn't handled, the top set val will run its default binding (update gui
        /// called from procs for external FB, such as touchpanels, since they should not in turn influence the proc, just notify it from change
        /// </summary>        
        public static T SetValBindNOP<T>(this T sig) where T : ISig2 { sig.SetValBind = Sig2.NOP; return sig; }

        /// <summary> sub to onchange and run for 1st</summary>        
        public static void SigDChangedSubAndUpdate<T>(this T sig, Action<bool> act) where T : ISig2
        { sig.SigChanged += (s, e) => act(sig.Val != 0); act(sig.Val != 0); }
        public static void SigAChangedSubAndUpdate<T>(this T sig, Action<int> act) where T : ISig2
        { sig.SigChanged += (s, e) => act(sig.Val); act(sig.Val); }
        public static void SigSChangedSubAndUpdate<T>(this T sig, Action<string> act) where T : ISig2
        { sig.SigChanged += (s, e) => act(sig.ValS); act(sig.ValS); }
        public static T SetDefaultBind<T>(this T sig, string id = null) where T : ISig2
        {
            if (!string.IsNullOrEmpty(id)) sig.ID = id;
            // The warning reads sig.ID when it fires, so a later change to ID shows up in the
            // message.
            Action<ISig2> bind = s => AM.Warn(string.Format("{0} {1} not connected, val ", sig.SigType, sig.ID) + (s.SigType == SigType_e.S ? s.ValS : s.Val.ToString()));

            // For a feedback pair only the FB side gets the warning binding. A plain sig gets it
            // only when it is not an input, and input sigs are left unchanged.
            if (sig is ISig2FB fb) fb.FB.SetValBind = bind;
            else if (!sig.IsInput) sig.SetValBind = bind;

            return sig;
        }

        #region STATIC ARRAY/LIST ACCESS

        /// <summary>
        /// Row 0 holds D sigs, row 1 A sigs and row 2 S sigs. A missing row or an out-of-range ix
        /// throws.
        /// </summary>
        public static ISig2 GetD(this IList<ISig2>[] lst, int ix) => lst[0][ix];
        public static ISig2 GetA(this IList<ISig2>[] lst, int ix) => lst[1][ix];
        public static ISig2 GetS(this IList<ISig2>[] lst, int ix) => lst[2][ix];

        public static void SetD(this IList<ISig2>[] lst, bool val, int ix) => lst.GetD(ix).SetVal(val);
        public static void SetA(this IList<ISig2>[] lst, int val, int ix) => lst.GetA(ix).SetVal(val);
        public static void SetS(this IList<ISig2>[] lst, string val, int ix) => lst.GetS(ix).SetVal(val);

        #endregion

        /// <summary> Note localmask 0x80000000 not set </summary>
        public static uint GetSigSP32(this ISig2Base sig, bool os = false) =>
         sig.SigType == SigType_e.A && sig.Val > 65535 ? (sig.Num&0xfff)<<16 | 3 << 28 : (uint)((sig.Val & 0xffff) | ((sig.Num & 0xfff) << 16) | (((int)sig.SigType) << 28)  | (os?0x40000000:0));

        #region misc

        /// <summary>
        /// Copies the proc's locality and index onto the sig, tying the sig to that proc.
        /// </summary>
        public static void SetSig(this IProcIX proc, ISig2 sig)
        {
            sig.IsLocal = proc.IsLocal;
            sig.ProcIX = proc.ProcIX;
        }

        /// <summary> return UI sig for dimmables </summary>        
        public static ISig2 GetUI(this ISig2 sig) => sig.IsDimmable && sig is IDim2 dim ? dim.UI : sig;

        /// <summary> Remaps map[val] or replace val=0 from map.idefault, and also sets internal value </summary>        
        public static void SetMenuFromClick(this ISig2FB sig, int val, int[] map = null, object sender = null, string msg = "")
        {
            var v = map != null ? map.Get(val, sender, msg) : val;
            // A result of 0, either from the map or from val itself, is ignored, so nothing is
            // set. The FB is written before the sig.
            if (v != 0) { sig.FB.SetVal(v); sig.SetVal(v); }
        }

        /// <summary> sets both SigInt.FB.Val=val; SigInt.Val=val </summary>        
        public static void SetValueFB(this ISig2FB sig, int val, bool callSigChange = false)
        {
            // The FB is always updated. The main sig is set only when callSigChange is true.
            sig.FB.SetVal(val, true, false);
            if (callSigChange) sig.SetVal(val, callSigChange);
        }

        #endregion

        #region reflection method

        static readonly Type _ISig2 = typeof(ISig2), _ISig2FB = typeof(ISig2FB), _ISig2Arr = typeof(ISig2[]);
        /// <summary> retrieve info for all Sig2 and their FB's </summary>        
        public static void GetSig2Info(this Type deviceType, out SortedDictionary<string, Func<object, ISig2>> SigInfo, out SortedDictionary<string, Func<object, ISig2[]>> BusInfo)
        {
            SigInfo = new SortedDictionary<string, Func<object, ISig2>>();
            BusInfo = new SortedDictionary<string, Func<object, ISig2[]>>();
            GetSig2Info(deviceType, SigInfo, BusInfo);
        }
        public static void GetSig2Info(this Type deviceType, SortedDictionary<string, Func<object, ISig2>> SigInfo, SortedDictionary<string, Func<object, ISig2[]>> BusInfo)
        {
            try
            {

                // Only public members are returned by GetMembers(). Methods, events and nested
                // types are skipped by the switch.
                foreach (var m in deviceType.GetMembers())
                {
                    Func<object, object> getVal;
                    Type pt;
                    switch (m.MemberType)
                    {
                        case System.Reflection.MemberTypes.Field:
                            var f = (System.Reflection.FieldInfo)m;
                            pt = f.FieldType;
                            getVal = (o) => f.GetValue(o);
                            break;
                        case System.Reflection.MemberTypes.Property:
                            var p = (System.Reflection.PropertyInfo)m;
                            pt = p.PropertyType;
                            getVal = (o) => p.GetValue(o);
                            break;
                        default:
                            continue;
                    }
                    if (_ISig2.IsAssignableFrom(pt))
                    {
                        // SortedDictionary.Add throws on a duplicate name, for example when two
                        // members share a name. The catch below logs it, and any remaining members
                        // are left unscanned.
                        SigInfo.Add(m.Name, (o) => (ISig2)getVal(o));
                        if (_ISig2FB.IsAssignableFrom(pt))
                        {
                            // The FB property is looked up on the member's declared type. The
                            // entry reads it through the owner at call time, so it follows a
                            // replaced sig.
                            var fb = pt.GetProperty("FB");
                            // A feedback entry is stored under the member name plus "_fb". A
                            // member that already has that name collides with it.
                            SigInfo.Add(m.Name + "_fb", (o) => (ISig2)fb.GetValue(getVal(o)));
                        }
                    }
                    else if (_ISig2Arr.IsAssignableFrom(pt)) BusInfo.Add(m.Name, (o) => (ISig2[])getVal(o));
                }

            }
            catch (Exception e) { AM.Ex(e, "Sig2.GetSig2Info " + deviceType.Name); }
        }
        /// <summary>
        /// "OFF" and "DN" invert the on state, and every other cmd mirrors it. Example: Val 5 gives
        /// 0 for "OFF" and 1 for "ON".
        /// </summary>
        public static int GetFBFromCmd(this ISig2 sig, string cmd) => cmd == "OFF" | cmd == "DN" ? (sig.Val > 0 ? 0 : 1) : (sig.Val > 0 ? 1 : 0);

        /// <summary> Easy printing of value from switch sigtype </summary>        
        public static string GetValStr(this ISig2 sig)
        {
            switch (sig.SigType)
            {
                case SigType_e.D: return (sig.Val != 0).ToString();
                case SigType_e.A: return sig.Val.ToString();
                case SigType_e.S: return sig.ValS;
            }
            return null;
        }
        public static string GetIDVal(this ISig2FB sig, bool writeNotice = true)
        {
            var r = string.Format("{0}: {1}, fb:{2}", sig, sig.GetValStr(), sig.FB.GetValStr());
            if (writeNotice) AM.Notice(r);
            return r;
        }
        public static string GetIDVal(this ISig2 sig, bool writeNotice = true)
        {
            var r = string.Format("{0}: {1}", sig, sig.GetValStr());
            if (writeNotice) AM.Notice(r);
            return r;
        }

        /// <summary> cmds: "UP" (up one step), "DN"=ramp-- (down one step), "UP+"=fullramp++, "DN--"= ramp--, "STOP", "TOG" toggle ramp,  "PREV" </summary>        
        public static Ramp_ GetRamp(this ISig2FB sigA, string[] cmds = null, Sig2S remoteSig = null)
        {
            // The ramp reads the main sig's value and writes through SetValueFB with sig change,
            // so the FB and the main sig move together.
            var ramp = new Ramp_(sigA.FB, () => sigA.Val, v => sigA.SetValueFB(v, true), cmds);
            // The FB's command table is replaced by the ramp's commands, so any commands added
            // earlier are lost.
            sigA.FB.DoCmds = ramp.Cmds;
            // Text written to remoteSig is run as a command on the FB, so a remote can drive the
            // ramp by name.
            if (remoteSig != null) remoteSig.SetValBind = s => sigA.FB.DoCmd(s.ValS);
            return ramp;
        }

        /// <summary> run str cmd, assumes format "cmd val time" where val and time are optional and convert to 0; calls DoCmd(sig, cmd, val) </summary>        
        public static bool DoCmd(this ISig2 sig, string cmd)
        {
            try
            {
                var c = cmd.Split(3);
                var cm = c[0];
                // A non-numeric val or time makes int.Parse throw. The exception is logged below
                // and the command does not run.
                var cv = c.Length > 1 ? int.Parse(c[1]) : 0;
                var ct = c.Length > 2 ? int.Parse(c[2]) : 0; //if no time then we can't turn off
                // Three parts with a time of 0 return true without running anything. Every other
                // path returns false, even when the command ran.
                if (c.Length == 3 && ct == 0) return true; // exit if zero time is requested on IFB or

                DoCmd(sig, cm, cv);
            }
            catch (Exception e) { AM.Ex(e, sig + "DoCmd(" + cmd + ")"); }
            return false;
        }
        /// <summary> issue an on if off to a sig, and an off once after time e.g. 0.1 or 2.0 (secs) </summary>        
        public static void DoCmdOS(this ISig2 sig, string cmd, double secs = 0.1) =>
            sig.Sync.Invoke(new { cmd, secs }, o =>
            {
                // The "1" and the "0" run inside one Sync.Invoke, with a blocking sleep of secs
                // between them. If the first command throws, the "0" is never sent.
                try { sig.DoCmd(cmd + " 1"); AM.Sleep((int)(secs * 1000)); sig.DoCmd(cmd + " 0"); }
                catch (Exception e) { AM.Ex(e, sig + $"DoCmdOS({o.cmd}, {o.secs})"); }
            });

        /// <summary> if sig value is different from val change, returns true if different, if same as val, returns false </summary>        
        public static bool SetValIfDiff(this ISig2 sig, bool val, bool callSetValBind = true, bool callOnSigChanged = true) { if (val == sig.IsOn()) return false; sig.SetVal(val, callSetValBind, callOnSigChanged); return true; }
        /// <summary>
        /// The set is skipped when the value already matches, so no binding or change event fires
        /// for a repeat.
        /// </summary>
        public static bool SetValIfDiff(this ISig2 sig, int val, bool callSetValBind = true, bool callOnSigChanged = true) { if (val == sig.Val) return false; sig.SetVal(val, callSetValBind, callOnSigChanged); return true; }
        public static bool SetValIfDiff(this ISig2 sig, string valS, bool callSetValBind = true, bool callOnSigChanged = true) { if (valS == sig.ValS) return false; sig.SetVal(valS, callSetValBind, callOnSigChanged); return true; }

        /// <summary> Does a command in DoCmds </summary>        
        public static bool DoCmd(this ISig2 sig, string cmd, int val) => sig.Sync.GetCatch(new { cmd, val }, o =>
        {
            try
            {
                // The command name must match a DoCmds key exactly. An unknown name is logged as
                // an exception, not rethrown.
                if (sig.DoCmds.TryGetValue(o.cmd, out var act)) act(o.val);
                else throw new ArgumentException(sig + "command not found " + o.cmd);
            }
            catch (Exception e) { AM.Ex(e, sig + string.Format("DoCmd({0}, {1})", o.cmd, o.val)); }
            // Returns false whether or not the command ran.
            return false;
        });

        #endregion

        #region HUB stuff

        #region SUB/ONPRESS

        /// <summary> Hub system allows simple sub to value change action, note does not remove old subs, use Bind instead </summary>        
        public static void Bind(this ISig2 sig, Action<int> act)
        {
            // Every call adds another handler, and nothing here removes one.
            sig.SigChanged += (s, e) => act(sig.Val);
        }

        /// <summary> binds get of dst val from src value, either from src.Val, or getSrcVal if supplied
        /// </summary>
        /// <param name="getSrcVal">used like actGet</param>        
        /// <returns>returns act to refresh src value as get from dst</returns>
        public static Action BindGetRefreshAction(this ISig2 src, ISig2 dst, Func<ISig2, int> getSrcVal = null)
        {
            var act =
            getSrcVal == null ?
            src.BindGetRefresh(() => dst.SetVal(src.Val)) :
            src.BindGetRefresh(() => dst.SetVal(getSrcVal(src)));
            // Reading dst runs the refresh, so dst is pulled from src on demand as well as pushed
            // on each src change.
            dst.GetValBind = s => act();
            return act;
        }
        public static Action BindGetRefresh(this ISig2 src, ISig2 dst, Action<ISig2, ISig2> act)
        {
            src.SigChanged += (s, e) => act(src, dst);
            return () => act(src, dst);
        }
        public static Action BindGetRefresh(this ISig2 src, Action act)
        {
            src.SigChanged += (s, e) => act();
            return act;
        }

        public static void DoOS(this ISig2 sig) => sig.DoOS(1);

        public static void DoOS(this ISig2 sig, int val, int ms = 100)
        {
            // The value goes out at once and a background task resets it to 0 after ms
            // milliseconds. Two overlapping pulses can clear each other early.
            sig.SetVal(val);
            AM.Task(() => { AM.Sleep(ms); sig.SetVal(0); }, "");
        }

        public static void OnPressChanged(this ISig2 sig, Action act) => sig.SigChanged += (s, e) => { 
            // Fires only on a change to a nonzero value, reading the sender. A release to 0 is
            // ignored.
            if(((ISig2)s).Val != 0)
                act(); };
        public static void OnPressChanged(this ISig2 sig, Action<bool> act) => sig.SigChanged += (s, e) => act(((ISig2)s).Val != 0);
        /// <summary>
        /// Turns each change into "cmd 1" when pressed and "cmd 0" when released, in the DoCmd text
        /// format.
        /// </summary>
        public static void OnPressChanged(this ISig2 sig, Action<string> doCmd, string cmd) => sig.OnPressChanged(p => doCmd(cmd + (p?" 1":" 0")));
        /// <summary>
        /// getRemote is called on every change, so the target can differ from one change to the
        /// next.
        /// </summary>
        public static void OnPressChanged(this ISig2 sig, Func<ISig2> getRemote, string cmd) => sig.OnPressChanged(c => getRemote().SetVal(c), cmd);

        /// <summary>
        /// Unlike SetValBindNOP, this lambda is not Sig2.NOP, so IsDefaultBind and IsNopBind return
        /// false for it.
        /// </summary>
        public static void SetBindNOP(this ISig2 sig) => sig.SetValBind = s => { };
        /// <summary> Subs to bind and only calls if val is 1 </summary>        
        public static void OnPressBind(this ISig2 sig, Action<ISig2> act) => sig.SetValBind = s => { try { if (s.Val == 0) return; act(s); } catch (Exception e) { AM.Ex(e, s + "OnPressBind.Action"); } };
        /// <summary>
        /// Runs only for nonzero values. Exceptions are logged and swallowed, so the setter never
        /// sees them.
        /// </summary>
        public static void OnPressBind(this ISig2 sig, Action act) => sig.SetValBind = s => { try { if (s.Val == 0) return; act(); } catch (Exception e) { AM.Ex(e, s + "OnPressBind.Action"); } };

        /// <summary>
        /// Sender is cast with as ISig2 and read inside the try. A null from the cast ends up
        /// logged, not thrown.
        /// </summary>
        public static void OnPressSubscribe(this ISig2 sig, Action act) => sig.SigChanged += (o, __) => { var s = o as ISig2; try { if (s.Val == 0) return; act(); } catch (Exception e) { AM.Ex(e, s + "OnPressSubscribe.Action"); } };
        public static void OnPressSubscribe(this ISig2 sig, Action<ISig2> act) => sig.SigChanged += (o, __) => { var s = o as ISig2; try { if (s.Val == 0) return; act(s); } catch (Exception e) { AM.Ex(e, s + "OnPressSubscribe.Action"); } };

        public static Action<ISig2, int> Subscribe(this ISig2 sig, Action<ISig2, int> act, bool updateNow = false)
        {
            Action act1 = () => { try { act(sig, sig.Val); } catch (Exception e) { AM.Ex(e, sig + "Subscribe.Action"); } };
            sig.SigChanged += (s, e) => act1();
            if (updateNow) act1();
            // Returns the act that was passed in, not the wrapper that got subscribed, so it
            // cannot be used to unsubscribe.
            return act;
        }
        public static Action<int> Subscribe(this ISig2 sig, Action<int> act, bool updateNow = false)
        {
            Action act1 = () => { try { act(sig.Val); } catch (Exception e) { AM.Ex(e, sig + "Subscribe.Action"); } };
            sig.SigChanged += (s, e) => act1();
            if (updateNow) act1();
            return act;
        }
        public static Action<string> SubscribeS(this ISig2 sig, Action<string> act, bool updateNow = false)
        {
            Action act1 = () => { try { act(sig.ValS); } catch (Exception e) { AM.Ex(e, sig + "Subscribe.Action"); } };
            sig.SigChanged += (s, e) => act1();
            if (updateNow) act1();
            return act;
        }
        public static Action<ISig2, string> SubscribeS(this ISig2 sig, Action<ISig2, string> act, bool updateNow = false)
        {
            Action act1 = () => { try { act(sig, sig.ValS); } catch (Exception e) { AM.Ex(e, sig + "Subscribe.Action"); } };
            sig.SigChanged += (s, e) => act1();
            if (updateNow) act1();
            return act;
        }

        #endregion

        /// <summary> notes if sig.FB.Val!=sig.Val </summary>        
        public static bool FbIsSame(this ISig2FB sig) => sig.FB.Val == sig.Val;
        /// <summary> resends sig.Val if FBVal is different from ISIG val </summary>        
        public static bool ResetValIfFbDiff(this ISig2FB sig)
        {
            // Resends only when the FB differs from the main value. Sending the same value again
            // is meant to push it back out.
            if (sig.FbIsSame()) return false;
            sig.SetVal(sig.Val);
            return true;
        }
        /// <summary> toggle a sig from 0->1 or 1->0, returns sigHasNewValue </summary>        
        public static bool Tog(this ISig2 sig)
        {
            // Any nonzero value counts as on and becomes 0. 0 becomes 1, not 65535.
            if (sig.SigType == SigType_e.S) throw new Exception(sig + "ISig2_ext.SetVal cannot tog string");
            //if bool and value is !=0 set to 0, else set to 1
            var on = sig.Val == 0;
            // Returns true when the sig is now on.
            sig.SetVal(on ? 1 : 0);
            return on;
        }
        public static bool SetVal(this ISig2 sig, bool val, bool callSetValBind = true, bool callOnSigChanged = true, bool debug = false)
        {
            if (debug) AM.Notice($"{sig}.SetVal({val})");
            if (sig.SigType == SigType_e.S) throw new Exception(sig + "ISig2_ext.SetVal cannot set bool value to string");
            // true is stored as 65535, while SetValRefresh(bool) stores 1. IsOn treats any nonzero
            // value as on, so both read as on.
            sig.SetVal(val ? 65535 : 0, null, callSetValBind, callOnSigChanged);
            return val;
        }
        public static int SetVal(this ISig2 sig, int val, bool callSetValBind = true, bool callOnSigChanged = true, bool debug = false)
        {
            if (debug) AM.Notice($"{sig}.SetVal({val})");
            if (sig.SigType == SigType_e.S) throw new Exception(sig + "ISig2_ext.SetVal cannot set int value to string");
            sig.SetVal(val, null, callSetValBind, callOnSigChanged);
            return val;
        }
        /// <summary> Warning, sets val = 0 </summary>        
        public static string SetVal(this ISig2 sig, string valS, bool callSetValBind = true, bool callOnSigChanged = true)
        {
            if (sig.SigType != SigType_e.S) throw new Exception(sig + "ISig2_ext.SetVal cannot set string value to bool/int");
            // A string sig always gets Val 0 along with the text.
            sig.SetVal(0, valS, callSetValBind, callOnSigChanged);
            return valS;
        }

        /// <summary> Sets sig val by object, typically from cpp FB, by casting from object into (ISig2) and getting (.Val)
        /// if an error/excpetion is thrown here, it is most likely from above. returns val
        /// </summary>        
        public static int SetValO(this ISig2 sig, object src_sig, bool callSetValBind = true, bool callOnSigChanged = true)
        {
            // Throws InvalidCastException when src_sig is not an ISig2.
            try { return sig.SetVal(((ISig2)src_sig).Val, callSetValBind, callOnSigChanged); }
            catch (Exception e) { throw e; }
        }

        /// <summary> Sets sig val by object, typically from cpp FB, by casting from object into (ISig2) and getting (.Val)
        /// if an error/excpetion is thrown here, it is most likely from above. returns val
        /// </summary>        
        public static string SetValOS(this ISig2 sig, object src_sig, bool callSetValBind = true, bool callOnSigChanged = true)
        {
            try { return sig.SetVal(((ISig2)src_sig).ValS, callSetValBind, callOnSigChanged); }
            catch (Exception e) { throw e; }
        }
        /// <summary> sets val only, does not call setvalbind </summary>        
        public static bool SetValRefresh(this ISig2 sig, bool val, bool callOnSigChanged = true) { sig.SetVal(val ? 1 : 0, null, false, callOnSigChanged); return val; }
        /// <summary> sets val only, does not call setvalbind </summary>        
        public static int SetValRefresh(this ISig2 sig, int val, bool callOnSigChanged = true) { sig.SetVal(val, null, false, callOnSigChanged); return val; }
        /// <summary> sets val only, does not call setvalbind </summary>        
        public static string SetValRefresh(this ISig2 sig, string valS, bool callOnSigChanged = true) { sig.SetVal(0, valS, false, callOnSigChanged); return valS; }

        /// <summary> set timer on for scene delayon, disables scenetimers (NOT TESTED)
        /// </summary>        
        public static void DoEnableTimer(this ISig2 sig, bool en)
        {
            // A plain delay-off sig is set directly. For a scene, only the scene's delay-off loads
            // are changed.
            if (sig is Sig2DelayOff d) d.EnableTimer = en;
            else if (sig is Scene_ sc) foreach (var load in sc.Loads_On_Off.Loads) if (load is Sig2DelayOff dd) dd.EnableTimer = en;
        }

        /// <summary> clears value of sig if > 0 and if callSetValBind, sets val to ""==illegal </summary>        
        public static void ClearVal(this ISig2 sig, bool callSetValBind = true, bool callOnSigChanged = true)
        {
            // Clears only when Val is nonzero. A string sig with Val 0 keeps its text.
            if (sig.Val != 0) sig.SetVal(0, "", callSetValBind, callOnSigChanged);
        }

        #region static arrays

        /// <summary>
        /// Assigns set(index) to each item's sig, over the range rules of the generic overload
        /// below.
        /// </summary>
        public static void SetValues<TArr>(this TArr[] arr, Func<TArr, ISig2> get, Func<int, int> set, int ix0 = 0, int ix1 = -1) => arr.SetValues(get, (t, x) => t.SetVal(set(x)), ix0, ix1);
        public static void SetValues<TArr>(this TArr[] arr, Func<TArr, ISig2> get, Func<int, bool> set, int ix0 = 0, int ix1 = -1) => arr.SetValues(get, (t, x) => t.SetVal(set(x)), ix0, ix1);


        #endregion
        public static void SetValues<TArr, TItem>(this TArr[] arr, Func<TArr, TItem> get, Action<TItem, int> set, int ix0 = 0, int ix1 = -1)
        {
            // An ix1 at or below ix0 means the end of the array. The range is half-open, [ix0,
            // ix1). Example: length 5, ix0 2, ix1 -1 covers indices 2, 3 and 4.
            ix1 = ix1 <= ix0 ? arr.Length : ix1;
            while (ix0 < ix1) set(get(arr[ix0]), ix0++);

        }

        #endregion

        #region extensions

        #region val io functions

        /// <summary> Compare as 0/1 if sig is bool else the int value </summary>        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsOn(this ISig2 sig) => sig.Val != 0;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsOff(this ISig2 sig) => sig.Val == 0;
        /// <summary>
        /// Every sig counts as scene feedback unless it implements INotSceneFB.
        /// </summary>
        public static bool IsSceneFB(this ISig2 sig) => !(sig is INotSceneFB);

        #endregion
        #endregion
    }
}
