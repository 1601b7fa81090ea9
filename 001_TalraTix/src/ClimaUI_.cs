namespace TalraTix;

/// <summary>
/// The climate screen of a room: mode, fan mode, unit and setpoint (tenths of a degree) as signal pairs whose
/// input is the value shown and whose FB is the value asked for; temperature, humidity, limits and demand come in.
/// </summary>
public class ClimaUI_ : IClimaUI
{
    /// <summary>Values of ClimaLogic_.MODE_*.</summary>
    public enum SpaceSystemMode_e { Heat = ClimaLogic_.MODE_HEAT, Cool = ClimaLogic_.MODE_COOL, Auto = ClimaLogic_.MODE_AUTO, Off = ClimaLogic_.MODE_OFF }
    /// <summary>Fan mode values of the screen (see Thermostat_.FanModeHZ2CLI).</summary>
    public enum FanMode_e { }

    public readonly string ID;
    public Sig2AFB SpaceSystemModeF { get; }
    public Sig2AFB FanModeF { get; }
    public Sig2AI RegulationTemp_FBC10 { get; set; }
    public Sig2AI RegulationHumidity_FB { get; set; }
    public Sig2DI Demand { get; set; }
    public Sig2AFB DisplayUnitF { get; set; }
    public Sig2AFB SetpointC10 { get; set; }
    public Sig2AI MinimumSetpointFeedbackC10 { get; set; }
    public Sig2AI MaximumSetpointFeedbackC10 { get; set; }
    public Action<bool> TempUp { get; set; } = _ => { };
    public Action<bool> TempDn { get; set; } = _ => { };

    public ClimaUI_(string id)
    {
        ID = id;
        SpaceSystemModeF = new Sig2AFB(this, id + ".SpaceSystemMode", null);
        FanModeF = new Sig2AFB(this, id + ".FanMode", null);
        DisplayUnitF = new Sig2AFB(this, id + ".DisplayUnit", null);
        SetpointC10 = new Sig2AFB(this, id + ".SetpointC10", null);
        RegulationTemp_FBC10 = new Sig2AI(this, id + ".RegulationTemp_FBC10", null);
        RegulationHumidity_FB = new Sig2AI(this, id + ".RegulationHumidity_FB", null);
        MinimumSetpointFeedbackC10 = new Sig2AI(this, id + ".MinimumSetpointFeedbackC10", null);
        MaximumSetpointFeedbackC10 = new Sig2AI(this, id + ".MaximumSetpointFeedbackC10", null);
        Demand = new Sig2DI(this, id + ".Demand", null);
    }

    public SpaceSystemMode_e SpaceSystemMode { get => (SpaceSystemMode_e)SpaceSystemModeF.Val; set => SetSpaceSystemMode(value); }
    public FanMode_e FanMode { get => (FanMode_e)FanModeF.Val; set => FanModeF.FB.SetVal((int)value); }

    /// <summary>Asks for the mode (FB); the input shows it once the device reports it.</summary>
    public virtual void SetSpaceSystemMode(SpaceSystemMode_e md) => SpaceSystemModeF.FB.SetVal((int)md);

    /// <summary>Joins the screen's signals to a remote processor's table.</summary>
    public void BindRemote(SigIO io)
    {
        foreach (var s in new[] { SpaceSystemModeF, FanModeF, DisplayUnitF, SetpointC10 }) io.TryAdd(s);
        foreach (var s in new ISig2[] { RegulationTemp_FBC10, RegulationHumidity_FB, MinimumSetpointFeedbackC10, MaximumSetpointFeedbackC10, Demand })
            io.O.TryAdd(s);
    }

    public override string ToString() => GetType().Name + $"[{ID}]";
}
