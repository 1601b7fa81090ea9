/*
 * Wraps a thermostat's named signals and wires them to a Clima_ object, and supplies the
 * touch-panel side: a panel base, a popup group and list-style smart objects. Thermostat_ builds
 * one signal per field, each named from the device id. BindClima or BindClimaSlave then adds
 * refresh actions to the Clima_ object, plus SigChanged handlers that push device setpoints back
 * through GetC10. TPBase fills its signal tables from SigFields and must have BindCompleted0 run
 * exactly once, which arranges for the welcome page to be triggered when the panel is online.
 * TP_Pop turns the other popups off when one is shown, SO_DAS maps list clicks and selection bits
 * onto its items, and TPSmart_base0 builds the "S"-prefixed id a smart object takes from its
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TalraTix
{
    /// <summary>
    /// Both bind methods replace SpaceSystemMode with the Clima_ signal, so only one Clima_ should
    /// be bound to an instance.
    /// </summary>
    public class Thermostat_ : Device2
    {
        /// <summary>
        /// The bind methods write into the FB part of these signals from the Clima_ side. Their
        /// SigChanged handlers forward changes to Clima_.SetPointFromDeviceFeedback.
        /// </summary>
        public readonly Sig2AFB
            DisplayUnit,
            Auto1ptSetpoint, CoolSetpoint, HeatSetpoint;
        public readonly Sig2DFB
            HeatStage1Call, HeatStage2Call, HeatStage3Call,   // Heating Stages
            AuxHeatStage1Call, AuxHeatStage2Call,             // Auxillary Heat Stages
            CoolStage1Call, CoolStage2Call,                   // Cooling Stages
            FloorWarmingCall,                                 // Floor Warming
            FanCall, FanLowCall, FanMedCall, FanHighCall;
        public readonly Sig2AI Auto1ptSetpointLimitHighFeedback;
        public readonly Sig2AI Auto1ptSetpointLimitLowFeedback;
        public readonly Sig2A AutoDeadbandFeedback; // Auto Deadband Feedback
        /// <summary>
        /// Not readonly because both bind methods overwrite it with cl.SpaceSystemModeF, dropping
        /// the signal the constructor made.
        /// </summary>
        public Sig2AI SpaceSystemMode;
        /// <summary>
        /// Stays null until a bind method assigns it, so callers must not invoke it before binding.
        /// The int is cast to ClimaUI_.SpaceSystemMode_e.
        /// </summary>
        public System.Action<int> SetSpaceSystemMode;
        /// <summary>
        /// Defaults to a no-op lambda so callers can invoke it without a null check.
        /// </summary>
        public Action<bool> TempUpPro = (s) => { };
        public Action<bool> TempDnPro = (s) => { };
        /// <summary>
        /// Not readonly; the bind methods feed its refresh into cl.FanModeF.FB through the
        /// FanModeHZ2CLI table.
        /// </summary>
        public Sig2AFB FanMode;
        public readonly Sig2AFB FanSpeed;
        public Sig2AI RegulationTemp_FB;
        public readonly Sig2AFB HumidistatMode, HumidistatSP;
        public Sig2AI RegulationHumidity_FB; // 当前房间湿度
        public readonly Sig2AFB FloorWarmingMode, FloorWarmingSP;
        public readonly Sig2AI FloorTemperature_FB;      // latest Floor Temperature feedback
        public readonly Sig2SFB ZoneName;
        public Sig2AI MinimumCoolSetpointFeedback;
        public Sig2AI MaximumCoolSetpointFeedback;
        public Sig2AI MinimumHeatSetpointFeedback;
        public Sig2AI MaximumHeatSetpointFeedback;
        public Sig2AI MinimumFloorWarmingSetpointFeedback;
        public Sig2AI MaximumFloorWarmingSetpointFeedback;
        /// <summary>
        /// SaveSetup pulls the current value of this signal before writing it to disk.
        /// </summary>
        public Sig2SFB FullSetupData;
        public Sig2S DisplayMessage;
        /// <summary>
        /// Every signal is named "{id}.{field}", so id "T1" gives "T1.CoolSetpoint". An exception
        /// is logged and swallowed, so any signal after the failing one stays null.
        /// </summary>
        public Thermostat_(string id, string name, string dType, RegisterType_e regType, uint regID, IProcIXF proc, string dType_pro = null)
            : base(id, name, dType, regType, regID, proc, dType_pro)
        {
            try
            {
                DisplayUnit = new Sig2AFB(this, $"{id}.DisplayUnit", proc);
                Auto1ptSetpoint = new Sig2AFB(this, $"{id}.Auto1ptSetpoint", proc);
                CoolSetpoint = new Sig2AFB(this, $"{id}.CoolSetpoint", proc);
                HeatSetpoint = new Sig2AFB(this, $"{id}.HeatSetpoint", proc);
                Auto1ptSetpointLimitHighFeedback = new Sig2AI(this, $"{id}.Auto1ptSetpointLimitHighFeedback", proc);
                Auto1ptSetpointLimitLowFeedback = new Sig2AI(this, $"{id}.Auto1ptSetpointLimitLowFeedback", proc);
                AutoDeadbandFeedback = new Sig2A(this, $"{id}.AutoDeadbandFeedback", proc);

                HeatStage1Call = new Sig2DFB(this, $"{id}.HeatStage1Call", proc);
                HeatStage2Call = new Sig2DFB(this, $"{id}.HeatStage2Call", proc);
                HeatStage3Call = new Sig2DFB(this, $"{id}.HeatStage3Call", proc);
                AuxHeatStage1Call = new Sig2DFB(this, $"{id}.AuxHeatStage1Call", proc);
                AuxHeatStage2Call = new Sig2DFB(this, $"{id}.AuxHeatStage2Call", proc);
                CoolStage1Call = new Sig2DFB(this, $"{id}.CoolStage1Call", proc);
                CoolStage2Call = new Sig2DFB(this, $"{id}.CoolStage2Call", proc);
                FloorWarmingCall = new Sig2DFB(this, $"{id}.FloorWarmingCall", proc);
                FanCall = new Sig2DFB(this, $"{id}.FanCall", proc);
                FanLowCall = new Sig2DFB(this, $"{id}.FanLowCall", proc);
                FanMedCall = new Sig2DFB(this, $"{id}.FanMedCall", proc);
                FanHighCall = new Sig2DFB(this, $"{id}.FanHighCall", proc);
                SpaceSystemMode = new Sig2AI(this, $"{id}.SpaceSystemMode", proc);
                FanMode = new Sig2AFB(this, $"{id}.FanMode", proc);
                FanSpeed = new Sig2AFB(this, $"{id}.FanSpeed", proc);
                RegulationTemp_FB = new Sig2AI(this, $"{id}.RegulationTemp_FB", proc);
                HumidistatMode = new Sig2AFB(this, $"{id}.HumidistatMode", proc);
                HumidistatSP = new Sig2AFB(this, $"{id}.HumidistatSP", proc);
                RegulationHumidity_FB = new Sig2AI(this, $"{id}.RegulationHumidity_FB", proc);
                FloorWarmingMode = new Sig2AFB(this, $"{id}.FloorWarmingMode", proc);
                FloorWarmingSP = new Sig2AFB(this, $"{id}.FloorWarmingSP", proc);
                FloorTemperature_FB = new Sig2AI(this, $"{id}.FloorTemperature_FB", proc);
                ZoneName = new Sig2SFB(this, $"{id}.ZoneName", proc);
                MinimumCoolSetpointFeedback = new Sig2AI(this, $"{id}.MinimumCoolSetpointFeedback", proc);
                MaximumCoolSetpointFeedback = new Sig2AI(this, $"{id}.MaximumCoolSetpointFeedback", proc);
                MinimumHeatSetpointFeedback = new Sig2AI(this, $"{id}.MinimumHeatSetpointFeedback", proc);
                MaximumHeatSetpointFeedback = new Sig2AI(this, $"{id}.MaximumHeatSetpointFeedback", proc);
                MinimumFloorWarmingSetpointFeedback = new Sig2AI(this, $"{id}.MinimumFloorWarmingSetpointFeedback", proc);
                MaximumFloorWarmingSetpointFeedback = new Sig2AI(this, $"{id}.MaximumFloorWarmingSetpointFeedback", proc);
                FullSetupData = new Sig2SFB(this, $"{id}.FullSetupData", proc);
                DisplayMessage = new Sig2S(this, $"{id}.DisplayMessage", proc);
            }
            catch (Exception e) { AM.Ex(e, $"{this}()"); }
        }
        /// <summary>
        /// In this binding the Clima_ object leads: its SetpointC10 refresh writes one value into
        /// all three setpoint FBs, and no thermostat signal is refreshed on its own. Calling a bind
        /// method twice adds every handler twice, so each change is then forwarded twice.
        /// </summary>
        public void BindClimaSlave(Clima_ cl)
        {
            var th = this;
            // Reads DisplayUnit each time it runs, so a later unit change affects every conversion
            // that follows.
            Func<ISig2, int> getC10 = (s) => th.GetC10(s.Val);
            th.SpaceSystemMode = cl.SpaceSystemModeF;
            th.SetSpaceSystemMode = (v) => cl.SetSpaceSystemMode((ClimaUI_.SpaceSystemMode_e)v);

            // Raises the mode signal's change event first, then copies the Clima_ display unit
            // into the thermostat's DisplayUnit FB.
            cl.RefreshActions.Add(() =>
            {
                cl.SpaceSystemModeF.OnSigChanged();
                th.DisplayUnit.FB.SetVal(cl.DisplayUnitF.Val, true, false);
            });
            cl.RefreshActions.Add(th.RegulationTemp_FB.BindGetRefreshAction(cl.RegulationTemp_FBC10, getC10));
            cl.RefreshActions.Add(th.RegulationHumidity_FB.BindGetRefreshAction(cl.RegulationHumidity_FB));
            cl.RefreshActions.Add(cl.DisplayUnitF.BindGetRefreshAction(th.DisplayUnit.FB));
            // One Clima_ setpoint fills the Auto, Cool and Heat FBs together. DisplayUnit is
            // copied again first so the unit is current with the new setpoint.
            cl.RefreshActions.Add(cl.SetpointC10.BindGetRefresh(() =>
            {
                AM.Notice("SetpointC10.BindGetRefresh");
                var sp = cl.SetpointC10.Val;
                th.DisplayUnit.FB.SetVal(cl.DisplayUnitF.Val, true, false);
                th.Auto1ptSetpoint.FB.SetVal(sp, true, false);
                th.CoolSetpoint.FB.SetVal(sp, true, false);
                th.HeatSetpoint.FB.SetVal(sp, true, false);
            }));
            cl.RefreshActions.Add(cl.DisplayMessage.BindGetRefresh(th.DisplayMessage, (s, d) => d.SetVal(s.ValS)));

            // Each device setpoint change reaches Clima_ tagged with its own mode and passed
            // through getC10.
            th.Auto1ptSetpoint.SigChanged += (s, e) => cl.SetPointFromDeviceFeedback(ClimaUI_.SpaceSystemMode_e.Auto, getC10(th.Auto1ptSetpoint));
            th.CoolSetpoint.SigChanged += (s, e) => cl.SetPointFromDeviceFeedback(ClimaUI_.SpaceSystemMode_e.Cool, getC10(th.CoolSetpoint));
            th.HeatSetpoint.SigChanged += (s, e) => cl.SetPointFromDeviceFeedback(ClimaUI_.SpaceSystemMode_e.Heat, getC10(th.HeatSetpoint));

            // The fan mode goes through the FanModeHZ2CLI table, so a thermostat value of 2
            // reaches Clima_ as 6 and 5 reaches it as 4.
            th.FanMode.BindGetRefreshAction(cl.FanModeF.FB, s => FanModeHZ2CLI.Get(s.Val, this));
            th.FanSpeed.BindGetRefreshAction(cl.FanSpeedF.FB);
        }
        /// <summary>
        /// In this binding the thermostat leads. Each refresh first calls Refresh on its own
        /// setpoint, mode, temperature and humidity signals, and the Auto setpoint feeds
        /// cl.SetpointC10.
        /// </summary>
        public void BindClima(Clima_ cl)
        {
            var th = this;
            Func<ISig2, int> getC10 = (s) => th.GetC10(s.Val);
            th.SpaceSystemMode = cl.SpaceSystemModeF;
            th.SetSpaceSystemMode = (v) => cl.SetSpaceSystemMode((ClimaUI_.SpaceSystemMode_e)v);

            cl.RefreshActions.Add(() =>
            {
                th.Auto1ptSetpoint.Refresh();
                th.SpaceSystemMode.Refresh();
                th.RegulationTemp_FB.Refresh();
                th.RegulationHumidity_FB.Refresh();
                cl.SpaceSystemModeF.OnSigChanged();
                th.DisplayUnit.FB.SetVal(cl.DisplayUnitF.Val, true, false);
            });
            cl.RefreshActions.Add(th.RegulationTemp_FB.BindGetRefreshAction(cl.RegulationTemp_FBC10, getC10));
            cl.RefreshActions.Add(th.RegulationHumidity_FB.BindGetRefreshAction(cl.RegulationHumidity_FB));
            cl.RefreshActions.Add(th.Auto1ptSetpoint.BindGetRefreshAction(cl.SetpointC10));
            // SetValBind is assigned inside a refresh action, so it is installed only once the
            // first refresh runs. Each later refresh replaces it rather than adding to it.
            cl.RefreshActions.Add(() =>
            {
                cl.SetpointC10.FB.SetValBind = s =>
                {
                    // A value written to cl.SetpointC10.FB is copied into all three thermostat
                    // setpoint FBs.
                    th.Auto1ptSetpoint.FB.SetVal(s.Val, null, true);
                    th.CoolSetpoint.FB.SetVal(s.Val, null, true);
                    th.HeatSetpoint.FB.SetVal(s.Val, null, true);
                };
            });
            cl.RefreshActions.Add(cl.DisplayUnitF.BindGetRefreshAction(th.DisplayUnit.FB));
            cl.RefreshActions.Add(cl.DisplayMessage.BindGetRefresh(th.DisplayMessage, (s, d) => d.SetVal(s.ValS)));

            th.Auto1ptSetpoint.SigChanged += (s, e) => cl.SetPointFromDeviceFeedback(ClimaUI_.SpaceSystemMode_e.Auto, getC10(th.Auto1ptSetpoint));
            th.CoolSetpoint.SigChanged += (s, e) => cl.SetPointFromDeviceFeedback(ClimaUI_.SpaceSystemMode_e.Cool, getC10(th.CoolSetpoint));
            th.HeatSetpoint.SigChanged += (s, e) => cl.SetPointFromDeviceFeedback(ClimaUI_.SpaceSystemMode_e.Heat, getC10(th.HeatSetpoint));

            th.FanMode.BindGetRefreshAction(cl.FanModeF.FB, s => FanModeHZ2CLI.Get(s.Val, this));
            th.FanSpeed.BindGetRefreshAction(cl.FanSpeedF.FB);
        }

        /// <summary>
        /// Pulls the current FullSetupData value through GetValBind, converts its string to bytes
        /// and writes them to fname. Any exception is logged and swallowed, so callers get no
        /// failure signal.
        /// </summary>
        public void SaveSetup(string fname)
        {
            try
            {
                AM.FileExist(fname, true);
                FullSetupData.GetValBind(FullSetupData);
                var by = FullSetupData.ValS.GetBytes();
                AM.Notice("Saving FullSetupData to " + fname);
                AM.FileBinWrite(fname, by, 0, by.Length);
            }
            catch (Exception e) { AM.Ex(e, $"{this}SaveSetup({fname})"); }
        }

        /// <summary>
        /// Builds the fan-mode tables. FanModeHZ2CLI index 0 stays 0, and its largest value is 6,
        /// which sets the inverse table's length to 7.
        /// </summary>
        static Thermostat_()
        {
            FanModeHZ2CLI = new byte[6];
            FanModeHZ2CLI[1] = 1;
            FanModeHZ2CLI[2] = 6;
            FanModeHZ2CLI[3] = 6;
            FanModeHZ2CLI[4] = 3;
            FanModeHZ2CLI[5] = 4;

            FanModeCLI2HZ = new byte[7];
            // Inverts the table, so a later index overwrites an earlier one: indices 2 and 3 both
            // hold 6, and 3 wins. The result is [0,1,?,4,5,0,3], and index 5 stays 0.
            for (byte i = 0; i < FanModeHZ2CLI.Length; i++)
                FanModeCLI2HZ[FanModeHZ2CLI[i]] = i;
            // After the line below, both 2 and 3 map back to 4, so the inverse table is
            // [0,1,4,4,5,0,3].
            FanModeCLI2HZ[2] = 4;
        }
        public static readonly byte[] FanModeHZ2CLI;
        public static readonly byte[] FanModeCLI2HZ;
        /// <summary>
        /// Applies F2C10 only when DisplayUnit.Val is 1; any other unit returns val unchanged.
        /// </summary>
        public int GetC10(int val)
        {
            return DisplayUnit.Val != 1 ? val : val.F2C10();
        }
        /// <summary>
        /// Gives names like "Thermostat_[T1]", which the catch blocks use as the log prefix.
        /// </summary>
        public override string ToString()
        {
            return $"{this.GetType().Name}[{ID}]";
        }
    }
    public abstract class TPBase : Device2, IDAS
    {
        public readonly Types TPType;
        public readonly string Smart_sgd;
        public readonly string CrestronApp;

        public enum Types { CrestronApp, TSW1070, TSW770, TSR310 };
        /// <summary>
        /// Maps a model string such as "TSW-770" to its Types value.
        /// </summary>
        public static readonly SortedDictionary<string, Types> TypesDictionary = new()
        {
            { "iPad", Types.CrestronApp },
            { "TSW-1070", Types.TSW1070 },
            { "TSW-770", Types.TSW770 },
            { "TSR-310", Types.TSR310 }
        };

        public Voip_ Voip;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first IsDoubleClick call always returns false.
        /// </summary>
        protected DateTime LastIsDoubleClick;
        
        protected abstract ISig2 Page_Welcome_go { get; }

        static HashSet<string> Smart_sgds;
        /// <summary>
        /// The device type string is dType.ToString(), for example "TSR310". SetSigFields reads the
        /// abstract SigFields from inside this base constructor. A derived class's field
        /// initializers have already run by then, but its constructor body has not.
        /// </summary>
        public TPBase(string id, string name, Types dType, uint regID, string smart_sgd = "", string crestronApp = "")
            : base(id, name, dType.ToString(), RegisterType_e.IP, regID, PROC_ZERO.LOCAL)
        {
            try
            {
                TPType = dType;
                Smart_sgd = smart_sgd;
                CrestronApp = crestronApp;
                this.SetSigFields(SigFields, Sigs_I, Sigs_O);
            }
            catch (Exception e) { AM.Ex(e, $"{this}()"); }
        }

        public bool HasBindCompleted { get; private set; } = false;
        /// <summary>
        /// Throws on a second call. The FirstOnline handler covers a panel that comes online later.
        /// The delayed check covers one that was already online before the handler was attached.
        /// </summary>
        protected void BindCompleted0()
        {
            if (HasBindCompleted)
                throw new Exception("BindCompleted should be called only once");
            HasBindCompleted = true;

            Online.FirstOnline += (e, s) => Page_Welcome_go.DoOS(1);
            AM.Task(() =>
            {
                AM.Sleep(1000.0);
                if (Online.Val != 0)
                    Page_Welcome_go.DoOS(1);
            });
        }
        public abstract void BindCompleted();
        /// <summary>
        /// Returns true when the previous accepted click is within ms; otherwise it runs
        /// doIfNotDoubleClick and records the time. The time only moves on false, so with ms=500,
        /// clicks at 0, 300 and 600 give false, true, false.
        /// </summary>
        protected bool IsDoubleClick(int ms, Action doIfNotDoubleClick = null) => new { ms, doIfNotDoubleClick }.GetCatch(o =>
        {
            var tn = AM.Now;
            if (LastIsDoubleClick.AddMilliseconds(o.ms) >= tn) return true;
            o.doIfNotDoubleClick?.Invoke();
            LastIsDoubleClick = tn;
            return false;
        });
        /// <summary>
        /// An ID that already starts with '[' is returned as is; any other ID is wrapped as
        /// "TypeName[ID]".
        /// </summary>
        public override string ToString()
        {
            return ID[0] == '[' ? ID : $"{GetType().Name}[{ID}]";
        }
        /// <summary>
        /// fb picks white text, otherwise gray.
        /// </summary>
        public static string GetHtml(string txt, int size, bool fb) => GetHtml(txt, size, fb ? COL_TXT_WHITE : COL_TXT_GRAY);
        /// <summary>
        /// A size of 0 drops the face and size attributes, so GetHtml("On", 0, "#ffffff") gives
        /// &lt;FONT color="#ffffff"&gt;On&lt;/FONT&gt;.
        /// </summary>
        public static string GetHtml(string txt, int size, string col)
        {
            var f_sz = size == 0 ? "" : $"face=\"Crestron Sans Pro\" size=\"{size}\" ";
            return $"<FONT {f_sz}color=\"{col}\">{txt}</FONT>";
        }
        public const string COL_TXT_GRAY = "#4e4e52";
        public const string COL_TXT_WHITE = "#ffffff";
        public const string COL_GRAY = "#c0c0c0";
        public const string COL_BLACK = "#000000";
        public const string COL_RED = "#f65b73";
        public const string COL_GREEN = "#69dee1";
        public const string COL_BLUE = "#7c84ff";


        /// <summary>
        /// Ignores t; it prints a line and blocks until Enter is read from the console.
        /// </summary>
        public static void TEST(Type t)
        {
            Console.WriteLine("Finished! Press enter to exit...");
            Console.ReadLine();
        }


        /// <summary>
        /// Three lists are created up front; the constructor fills them, and Sigs_O below, through
        /// SetSigFields.
        /// </summary>
        public List<ISig2>[] Sigs_I { get; private set; } = AM.ArrayOf(() => new List<ISig2>(), 3);
        public SortedDictionary<uint, ISig2>[] Sigs_O { get; private set; } = AM.ArrayOf(() => new SortedDictionary<uint, ISig2>(), 3);
        public readonly List<TPSmart_base0> SOs = new();
        protected abstract KeyValuePair<int, FieldInfo>[] SigFields { get; }
    }
    public class TP_Pop
    {
        public event Action PopsCleared;
        public ISig2 CurrentPop;
        public readonly Sig2S Pop_Confirm_msg;
        public readonly Sig2D Pop_Confirm_vis;
        public readonly Sig2DI Pop_Confirm_btn;
        /// <summary>
        /// Holds every registered popup visibility signal; ClearPops and SetPop work over this set.
        /// </summary>
        readonly HashSet<ISig2> Pops = new();
        /// <summary>
        /// Registers the confirm visibility signal as a popup only if one is given.
        /// </summary>
        public TP_Pop(Sig2D pop_Confirm_vis = null, Sig2S pop_Confirm_msg = null, Sig2DI pop_Confirm_btn = null)
        {
            Pop_Confirm_vis = pop_Confirm_vis;
            Pop_Confirm_msg = pop_Confirm_msg;
            Pop_Confirm_btn = pop_Confirm_btn;
            if (Pop_Confirm_vis != null)
                AddPop(Pop_Confirm_vis);
        }

        /// <summary>
        /// Needs all three confirm signals to be non-null. Pressing the button clears all popups
        /// before running act.
        /// </summary>
        public void Pop_Confirm(string msg, Action act)
        {
            Pop_Confirm_msg.SetVal(msg);
            Pop_Confirm_btn.OnPressBind(s1 =>
            {
                ClearPops();
                act();
            });
            SetPop(Pop_Confirm_vis);
        }
        public void AddPop(ISig2 sig) => Pops.Add(sig);
        /// <summary>
        /// Registers sig_vis and makes each press of sig_press toggle it.
        /// </summary>
        public void AddPop(ISig2 sig_press, ISig2 sig_vis)
        {
            Pops.Add(sig_vis);
            sig_press.OnPressBind(s => TogPop(sig_vis));
        }
        /// <summary>
        /// Each signal's own FB serves as the visibility that its press toggles.
        /// </summary>
        public void AddPopsPressed(params ISig2FB[] sigs)
        {
            foreach (var sig in sigs)
                AddPop(sig, sig.FB);
        }
        /// <summary>
        /// Writes 0 only to popups that are on, then clears CurrentPop and raises PopsCleared.
        /// </summary>
        public virtual void ClearPops()
        {
            foreach (var p in Pops.Where(p => p.Val != 0))
                p.SetVal(0);
            CurrentPop = null;
            PopsCleared?.Invoke();
        }
        public bool TogPop(ISig2 pop) => SetPop(pop, pop.Val == 0);
        /// <summary>
        /// Unknown signals are registered first. Showing a popup makes it current and turns every
        /// other one off. Hiding the current popup, or any popup when none is current, clears them
        /// all. Hiding B while A is current leaves A current and returns true.
        /// </summary>
        public bool SetPop(ISig2 pop, bool val = true)
        {
            if (!Pops.Contains(pop)) Pops.Add(pop);
            pop.SetVal(val);
            if (!val)
            {
                if (CurrentPop == null || CurrentPop == pop)
                    ClearPops();
                return CurrentPop != null;
            }
            CurrentPop = pop;
            foreach (var sig in Pops)
            {
                if (pop == sig || sig.Val == 0) continue;
                sig.SetVal(0);
            }
            return true;
        }

    }
    public class SO_DAS : TPSmart_base
    {
        public event Action<Item_> ItemClicked;
        private ulong _fbM;
        private int _fb;
        public readonly Item_[] Items;

        /// <summary>
        /// Each step is raised to at least 1, so passing 0 gives 1.
        /// </summary>
        public SO_DAS(TPBase tp, uint id, int maxItems, char listType, uint stepD = 1, uint stepA = 1, uint stepS = 1, uint[] offsets = null)
            : base(tp, id, maxItems, listType, Math.Max(1, stepD), Math.Max(1, stepA), Math.Max(1, stepS), offsets)
        {
            try
            {
                Items = AM.ArrayOf(x => new Item_(this, x), MaxItems);

                // Clicked.Val counts from 1, so a value of 1 selects Items[0].
                Clicked.SigChanged += (s, e) =>
                {
                    ItemClicked?.Invoke(Items.Get(Clicked.Val - 1, this));
                };
            }
            catch (Exception e) { AM.Ex(e, $"{this}()"); }
        }
        /// <summary>
        /// Fills items in order and stops at Items.Length, so extra source objects are ignored.
        /// Items past n keep their old UserObject, and an empty source sets the count to 0.
        /// </summary>
        public void SetItems<T>(IEnumerable<T> items, Action<T, Item_> act = null)
        {
            int n = 0;
            foreach (var o in items)
            {
                if (n >= Items.Length) break;
                var item = Items[n++];
                item.UserObject = o;
                act?.Invoke(o, item);
            }
            SetNumberOfItems(n);
        }
        public ulong FbM { get => _fbM; }
        /// <summary>
        /// Bit i drives item i's D feedback, for the shown items only: 0b101 turns on items 0 and
        /// 2.
        /// </summary>
        public void SetFbM(ulong fb1M)
        {
            _fbM = fb1M;
            for (var i = 0; i < SetNoOfItems.Val; i++)
            {
                Items[i].D.FB.SetVal((int)fb1M & 1);
                fb1M >>= 1;
            }
        }
        public int Fb { get => _fb; }
        /// <summary>
        /// Single selection: with fb=2 the mask becomes 4 and only item 2 is on. If fb matches no
        /// shown index, every shown item is turned off.
        /// </summary>
        public void SetFb(int fb)
        {
            _fb = fb;
            _fbM = fb.Between(0, SetNoOfItems.Val - 1) ? (1UL << fb) : 0UL;
            for (var i = 0; i < SetNoOfItems.Val; i++)
                Items[i].D.FB.SetVal(fb == i);
        }
        public override string ToString()
        {
            return $"{GetType().Name} {ID}";
        }

        /// <summary>
        /// Each item carries one digital, one analog and one serial signal.
        /// </summary>
        public class Item_ : Item_base
        {
            [SigAttr(1u)] public Sig2DFB D;
            [SigAttr(1u)] public Sig2AFB A;
            [SigAttr(1u)] public Sig2SFB S;

            static KeyValuePair<int, FieldInfo>[] _SigFields;
            /// <summary>
            /// The reflected field list is built on first use and cached in a static field shared
            /// by all Item_ instances.
            /// </summary>
            public override KeyValuePair<int, FieldInfo>[] SigFields => _SigFields ?? (_SigFields = this.GetSigFields());
            public Item_(TPSmart_base owner, int ix)
                : base(owner, ix)
            { }

        }
    }
    public class TPSmart_base0 : IDAS
    {
        public object SO;
        public readonly uint ID_reg;
        protected readonly TPBase TP0;
        public string ID { get; private set; }

        public List<ISig2>[] Sigs_I { get; private set; } = AM.ArrayOf(() => new List<ISig2>(), 3);
        public SortedDictionary<uint, ISig2>[] Sigs_O { get; private set; } = AM.ArrayOf(() => new SortedDictionary<uint, ISig2>(), 3);

        public TPSmart_base0(TPBase tp, uint id)
        {
            // Joins the panel's ToString, "S", the id padded to two digits and "_", so panel
            // "TSR310[P1]" with id 5 gives "TSR310[P1]S05_". A null tp leaves "S05_".
            ID = (TP0 = tp)?.ToString() + "S" + (ID_reg = id).ToString("00") + "_";
        }
        public override string ToString() => $"{GetType().Name} {ID}";
    }
}
