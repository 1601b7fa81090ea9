/*
 * Models one keypad button as a named press observable. It also has a feedback observable, which
 * is its own only when the owning keypad reports HasFB.
 */
namespace TalraTix
{
    /// <summary>Handles button presses from simpl SIGNAL</summary>
    public class Button : IButton
    {
        /// <summary>
        /// Every button on a keypad without feedback keeps this one shared instance as its FB.
        /// </summary>
        public static readonly IObservable<int> ZeroFB = new Observable<int>("ZeroFB");

        public readonly IKeypad Keypad;
        public readonly string Name;
        public IObservable<int> Press { get; private set; }
        public IObservable<int> FB { get; private set; } = ZeroFB;

        public Button(string name, IKeypad keypad)
        {
            Name = name;
            Keypad = keypad;
            // Name must already be set, because the concatenation calls ToString, which returns
            // Name; a button named Kp_Button1 gets Kp_Button1_Press.
            Press = new Observable<int>(this + "_Press");
            if (keypad.HasFB)
                FB = new Observable<int>(this + "_FB");
        }
        public override string ToString() => Name;
    }

}
