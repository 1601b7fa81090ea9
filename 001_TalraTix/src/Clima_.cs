namespace TalraTix;

/// <summary>
/// A climate screen bound to a device (Thermostat_.BindClima): RefreshActions re-read the device into the screen.
/// </summary>
public class Clima_ : ClimaUI_
{
    public readonly List<Action> RefreshActions = new();
    public readonly Sig2AFB FanSpeedF;
    public readonly Sig2S DisplayMessage;

    public Clima_(string id) : base(id)
    {
        FanSpeedF = new Sig2AFB(this, id + ".FanSpeed", null);
        DisplayMessage = new Sig2S(this, id + ".DisplayMessage", null);
    }

    public void Refresh() { foreach (var a in RefreshActions) a(); }

    /// <summary>A setpoint reported by the device is shown when it is the one of the current mode.</summary>
    public void SetPointFromDeviceFeedback(SpaceSystemMode_e mode, int c10)
    {
        if (mode == SpaceSystemMode) SetpointC10.SetValIfDiff(c10);
    }
}
