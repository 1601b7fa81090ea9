/*
 * Turns button presses into Stop, Up or Dn actions through a LongPress_ helper, passing 1 for up,
 * 2 for down and 0 on release. Values the helper reports back are cast straight to act_e, so the
 * enum order Stop, Up, Dn must match those codes. Each action is stored in LastAction and raised
 * via ActionChanged.
 */
namespace TalraTix;

/// <summary>
/// Press button to select gear
/// once button is held for a while,
/// once button is released, gear goes back to 0
/// </summary>
public class UpDnStop {
    public enum act_e { Stop, Up, Dn }
    public override string ToString() => GetType().Name + "[" + ID + "]";
    public TimeSpan LongTime { get => _UpDnButton.LongTime; set => _UpDnButton.LongTime = value; }
    public act_e LastAction { get; private set; }
    public event Action<act_e>? ActionChanged;

    public void OnLastAction(act_e act) => Sync.DoCatch(new { a = act }, o => {
        // On Stop, a set long press is reset; otherwise a set short press is cleared.
        if (o.a == act_e.Stop) {
            if (_UpDnButton.LongPress.Val != 0) _UpDnButton.Reset();
            else if (_UpDnButton.Press.Val != 0) _UpDnButton.Press.SetVal(0, true);
        }
        ActionChanged?.Invoke(LastAction = o.a);
    }, nameof(OnLastAction));

    public string ID = "";
    public string Name = "";
    public readonly AMSafeBase Sync = new AMSafeBase("");
    public readonly LongPress_ _UpDnButton = new LongPress_();

    public UpDnStop() {
        _UpDnButton.ShortPress += v => OnLastAction((act_e)v);
        _UpDnButton.LongPress.Changed += v => OnLastAction((act_e)v);
    }

    public void UpButton(bool press) => _UpDnButton.DoPress(press ? 1 : 0);
    public void DnButton(bool press) => _UpDnButton.DoPress(press ? 2 : 0);
    public void StopButton() => OnLastAction(act_e.Stop);


    static public void TEST() {
    }
}
