/*
 * Steers a 0..65535 valve output to hold a temperature near a set point, with both values scaled
 * by ten. Set point changes rebuild the dead band and correction bands. Temperature changes,
 * Enable, and a one-second timer that runs while the temperature is outside the band all call
 * _checkValve through Sync. _checkValve moves the normalised position VNormal by the distance past
 * the band over DTempRegulation10, less any travel still under way from the previous step given
 * FullOpenSec. Init must be called after construction to name the signals and wire these handlers.
 */
namespace TalraTix;

public class Valve010_ : IDebug4 {
    /// <summary>
    /// Valve limits as fractions: min 20 and max 80 give minN 0.2 and spanN 0.6; a span of zero or
    /// less is rejected.
    /// </summary>
    readonly double minN, spanN;

    public string ID { get; set; }
    public int MinValve100 { get; private set; }
    public int MaxValve100 { get; private set; }

    public bool FullIsHot = false;
    double _vnormal;
    double VNormal {
        get => _vnormal;
        set {
            // The position is clamped to 0..1, scaled into minN..minN+spanN, and inverted unless
            // FullIsHot. With 20..80, VNormal 0.5 gives 0.5, then round(0.5 * 65535) = 32768.
            // Reaching either end stops the periodic check.
            _vnormal = value.Clamp(0.0, 1.0);
            if ((_vnormal == 0) | (_vnormal == 1)) doResetTimer();
            var v1 = (minN + (_vnormal * spanN)).Clamp(0, 1);
            var v = (int)Math.Round((FullIsHot ? v1 : 1 - v1) * ushort.MaxValue);
            Valve.SetVal(v, null, true, true);
        }
    }
    #region settings

    readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(1);
    readonly AMSafeBase Sync = new("");
    public float FullOpenSec = 5;
    public int DTempSetPoint10 = 5;   // How far to wander from setPoint (0.5 C)
    public int DTempRegulation10 = 10;// 1.0 C
    const double dvMin = 1.0 / 0xFFFF;
    readonly double maxN = 1;

    public Valve010_(string id, bool fullIsHot, int minValve100 = 0, int maxValve100 = 100) {
        try {
            ID = id;
            MinValve100 = minValve100;
            MaxValve100 = maxValve100;
            minN = minValve100 / 100.0;
            maxN = maxValve100 / 100.0;
            spanN = maxN - minN;
            if (spanN <= 0) throw new ArgumentException("min/max");
            Debug4 = new Debug4_(ID + ".Debug", null);
            FullIsHot = fullIsHot;
            Enable = new Sig2D(ID + ".Enable") { Val = ushort.MaxValue, Debug = true };
            // Turning Enable on runs a check at once; turning it off stops the timer, and
            // _checkValve then leaves the valve where it is.
            Enable.SetValBind = s => {
                if (Enable.IsOn()) CheckValve(false);
                else doResetTimer();
            };
            Valve = new Sig2A("Sig2A").SetDefaultBind(nameof(Valve));
            CurrentTempC10 = new("Sig2AI");
            SetPointC10 = new Sig2A("Sig2A");
            Debug4.SigChanged += (s, e) => Valve.Debug = CurrentTempC10.Debug = SetPointC10.Debug = Debug4.MaxDebug != 0;
            Debug4.SetVal(true);
        } catch (Exception ex) {
            AM.Ex(ex, this + $"(id:{id}, fullIsHot:{fullIsHot}, minValve100:{minValve100}, maxValve100:{maxValve100})");
        }
    }
    /// <summary>
    /// Call this after Target/Valve/Min/Max28/SetPoint are set
    /// </summary>
    public void Init() {
        try {
            Valve.ID = ID + ".Valve";
            CurrentTempC10.ID = ID + ".CurrentTempC10";
            SetPointC10.ID = ID + ".SetPointC10";
            CurrentTempC10.SigChanged += (s, e) => CheckValve(false);
            SetPointC10.SetValBind = (s) => CalcValues();
            CalcValues();
        } catch (Exception ex) {
            AM.Ex(ex, this + "Init()");
        }
    }
    public Debug4_ Debug4 { get; private set; }

    void CalcValues() => Sync.DoCatch(() => _calcValues());
    void _calcValues() {
        try {
            // Builds bands around the set point: 210 with offsets 5 and 10 gives no action from
            // 205 to 215, and a full-strength step at 195 or 225.
            HotLow10 = SetPointC10.Val + DTempSetPoint10;
            HotHigh10 = HotLow10 + DTempRegulation10;
            ColdHigh10 = SetPointC10.Val - DTempSetPoint10;
            ColdLow10 = ColdHigh10 - DTempRegulation10;
            _checkValve(false);
        } catch (Exception ex) {
            AM.Ex(ex, this + "CalcValues()");
        }
    }
    #endregion

    int HotLow10, HotHigh10, ColdLow10, ColdHigh10;
    public Sig2D Enable;
    public Sig2A Valve;
    public Sig2AI CurrentTempC10;
    public Sig2A SetPointC10;
    System.Threading.Timer? checkTimer = null;
    double LastDv = 0;
    public DateTime LastValveAdjust = DateTime.MinValue;
    /// <summary>
    /// A zero set point or temperature counts as not yet received; _checkValve then drives VNormal
    /// to 1.
    /// </summary>
    bool ValidValues => SetPointC10.Val != 0 & CurrentTempC10.Val != 0;

    void doResetTimer() =>
        System.Threading.Interlocked.Exchange(ref checkTimer!, null)?.Dispose();
    public void CheckValve(bool? cbTimer) => Sync.DoCatch(cbTimer, o => _checkValve(o.Value));
    void _checkValve(bool cbTimer) {
        try {
            if (Enable.IsOff()) return;        // disable the calculation, keep valve same position.
            if (!ValidValues) {
                VNormal = 1;
                return;
            }
            if (CurrentTempC10.Val.Between(ColdHigh10, HotLow10)) {
                doResetTimer();
                return;
            }
            if (!cbTimer) {
                doResetTimer();
                checkTimer = new System.Threading.Timer((_) => CheckValve(true), null, CheckInterval, CheckInterval);
            }
            // calc how far from the hotter/colder temp
            var dv = ((CurrentTempC10.Val >= SetPointC10.Val ? HotLow10 : ColdHigh10) - CurrentTempC10.Val) / (double)DTempRegulation10;      // current distance residual from 1.0 to -1.0
            // Clamping keeps the step inside the valve's range: VNormal 0.8 at 230 with set point
            // 210 gives raw dv (215 - 230) / 10 = -1.5, trimmed to -0.8.
            dv = (VNormal + dv).Clamp(0, 1) - VNormal;
            if (Math.Abs(dv) < dvMin) {
                Valve.SetVal(Valve.Val, null, true, true);
                return;
            }
            var dvLast = Math.Abs(LastDv) * FullOpenSec - (AM.Now - LastValveAdjust).TotalSeconds; // how much residual from the last adjustment
            if (((dv >= 0) ^ (LastDv >= 0)) | (dvLast <= 0)) {  // This means turn Valve in reverse dir of the last adjustment, or that we've completed the '1' full open.
                LastDv = dv;
                LastValveAdjust = AM.Now;
                VNormal = VNormal + dv;
                return;
            }// reverse from dvLast, and forward dv.
            // Same direction with travel still pending: LastDv -0.4 with FullOpenSec 5 takes 2 s.
            // After 0.5 s, 1.5 s remain, so a new dv of -0.8 becomes -0.8 + 1.5 / 5 = -0.5.
            dv -= Math.Sign(dv) * dvLast / FullOpenSec;
            LastDv = dv;
            LastValveAdjust = AM.Now;
            VNormal = VNormal + dv;
        } catch (Exception ex) {
            AM.Ex(ex, this + "CheckValve()");
        }
    }

    public override string ToString() => GetType().Name + "[" + ID + "]";

    static public void TEST() {
    }
}
