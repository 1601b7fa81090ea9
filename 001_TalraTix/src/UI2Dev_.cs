/*
 * Converts between a UI level of 0..MaxUI and a device value, using a linear, log10 or
 * inverted-log10 curve chosen at construction, and computes timed hold-to-ramp steps. Min100 and
 * Max100 narrow MinDev..MaxDev to the working range _minU.._maxU. Every range setter recomputes
 * that range and clears the caches used by GetDev10 and GetUI10, and all conversions run through
 * Sync.
 */
namespace TalraTix;

/// <summary>
/// Recipe to translate values between ranges in https://stackoverflow.com/a/929107
/// math calculator in https://www.symbolab.com
/// </summary>
public class UI2Dev_ {
    public enum CalcType_e { Log10, InvLog10, Normal }

    public readonly CalcType_e CalcType;
    readonly Func<double, double> _devN2uiN;
    readonly Func<double, double> _uiN2devN;
    int _minD, _minU;

    public DateTime LastRamp = DateTime.MinValue;
    public ushort RampMS = 4000;
    public ushort LastUI_fb;
    ushort LastUI;
    int LastDev = 0;

    const ushort u0 = 0, u1 = 1;
    public readonly AMSafeBase Sync = new AMSafeBase("");

    public UI2Dev_(CalcType_e calcType = CalcType_e.Log10) {
        CalcType = calcType;
        if (CalcType == CalcType_e.InvLog10) ToMin = false;
        _devN2uiN = CalcType switch {
            CalcType_e.Log10 => x => Math.Log10(x * 9 + 1),
            CalcType_e.InvLog10 => x => 1 - Math.Log10((1 - x) * 9 + 1),
            _ => x => x
        };
        _uiN2devN = CalcType switch {
            CalcType_e.Log10 => x => (Math.Pow(10, x) - 1) / 9,
            CalcType_e.InvLog10 => x => 1 - ((Math.Pow(10, 1 - x) - 1) / 9),
            _ => x => x
        };
        calcMinMax();
    }
    public ushort MaxUI = 100;          // max that UI can show
    public int MinUI => _min100 != u0 ? 1 : u0;

    ushort _min100 = 30;   // min percentage allowed
    ushort _max100 = 100;  // max percentage allowed
    int _maxD = ushort.MaxValue;
    int _maxU = ushort.MaxValue;
    public int MinDev { get => _minD; set { _minD = value; calcMinMax(); } }
    public int MaxDev { get => _maxD; set { _maxD = value; calcMinMax(); } }
    public bool ToMin = true;
    public ushort MinRamp100 => ToMin & _min100 != u0 ? u1 : u0;
    public ushort Min100 { get => _min100; set { _min100 = value; calcMinMax(); } }
    public ushort Max100 { get => _max100; set { _max100 = value < 100 ? value : u100; calcMinMax(); } }
    const ushort u100 = 100;
    public void StartRamp() => LastRamp = AM.Now;
    public ushort Ramping => (ushort)(LastRamp == DateTime.MinValue ? 0 : 1);
    public void StopRamp() => LastRamp = DateTime.MinValue;
    public ushort RampUI(ushort up, ushort ui, ushort toMin) {
        // Starting the ramp first keeps the first step near zero; with LastRamp still at
        // DateTime.MinValue, GetRamp would jump straight to MaxUI or the floor.
        if (Ramping == 0) StartRamp();
        return GetRamp(up > 0, ui, toMin > 0);
    }
    public ushort GetRamp(bool up, ushort ui, bool toMin = true) =>
        Sync.GetCatch(new { up, ui, toMin }, o => _GetRamp(o.up, o.ui, o.toMin));
    ushort _GetRamp(bool up, ushort ui, bool toMin = true) {
        ToMin = toMin;
        var prev = LastRamp;
        LastRamp = AM.Now;
        // The step is the elapsed share of RampMS times MaxUI: 1000 ms with RampMS 4000 and MaxUI
        // 100 moves ui by 25, capped at MaxUI and floored at MinRamp100.
        var pct = (LastRamp - prev).TotalMilliseconds / RampMS;
        pct = Math.Round(pct * MaxUI);
        return (ushort)(up ? Math.Min(ui + pct, MaxUI) : Math.Max(ui - pct, MinRamp100));
    }

    void calcMinMax() => Sync.DoCatch(() => {
        LastUI = u0;
        LastDev = 0;
        LastDev_fb = int.MinValue;
        LastUI_fb = u0;
        // An empty or inverted range returns after clearing the caches and keeps the old
        // _minU/_maxU. With defaults 0..65535 and 30..100 %, _minU = round(19660.5) = 19660 (half
        // to even) and _maxU = 65535.
        if (MinDev >= MaxDev | Min100 >= Max100) return;
        _minU = Min100 > u0 ? MinDev + (int)Math.Round((MaxDev - MinDev) * Min100 / 100.0) : MinDev;
        _maxU = Max100 < u100 ? MinDev + (int)Math.Round((MaxDev - MinDev) * Max100 / 100.0) : MaxDev;
    });

    public int GetDev10(ushort uiIn) =>
        Sync.GetCatch(new { uiIn }, o => {
            var uiIn = o.uiIn;
            uiIn = uiIn > MaxUI ? MaxUI : uiIn;
            // Only levels strictly inside the range use the curve and the cache; 0 gives MinDev, 1
            // gives _minU when Min100 is nonzero, and MaxUI gives _maxU. Linear: ui 50 gives 19660
            // + round(22937.5) = 42598.
            if (uiIn > MinUI & uiIn < MaxUI) {
                if (uiIn == LastUI) return LastDev;
                LastUI = uiIn;
                return LastDev = _minU + (int)Math.Round((_maxU - _minU) * _uiN2devN((double)uiIn / MaxUI));
            }
            LastUI = uiIn;
            return LastDev = uiIn switch {
                0 => MinDev,
                1 => _minU,
                _ => _maxU
            };
        });

    int LastDev_fb = int.MinValue;
    public ushort GetUI10(int devFb) =>
        Sync.GetCatch(new { devFb }, o => {
            var devFb = o.devFb;
            // Feedback at or above _maxU shows MaxUI, and feedback at or below MinDev shows 0.
            // Anything between MinDev and _minU inclusive shows 1 rather than 0.
            if (devFb > _minU && devFb < _maxU) {
                if (LastDev_fb == devFb) return LastUI_fb;
                LastDev_fb = devFb;
                return LastUI_fb = (ushort)Math.Round(MaxUI * _devN2uiN((devFb - _minU) / (double)(_maxU - _minU)));
            }
            LastDev_fb = devFb;
            if (devFb >= _maxU) return LastUI_fb = MaxUI;
            return LastUI_fb = devFb <= MinDev ? u0 : u1;
        });


    static public void TEST() {
    }

}
