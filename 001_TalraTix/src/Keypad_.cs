/*
 * Builds a keypad device with fixed-size arrays of buttons, load observables and extra input
 * observables, each named from the keypad name plus a 1-based suffix. The Debug setter passes one
 * debug level to the base online observable and to each child observable, including button
 * feedback only when HasFB is set.
 */
using System.Collections.Generic;
using System.Linq;

namespace TalraTix
{
    /// <summary>Keypad with buttons, loads and extra inputs</summary>
    public class Keypad_ : Device_, IKeypad
    {
        public Keypad_(string iD, string name, bool hasFB, int buttons = 0, int loads = 0, int extraInputs = 0, object userObject = null) :
            base(iD, name, userObject)
        {
            // HasFB must be assigned before the buttons are built, since each Button constructor
            // reads keypad.HasFB to decide whether to create its own FB.
            HasFB = hasFB;
            Buttons = new Button[buttons];
            // Suffixes are 1-based: name Kp with buttons 3 gives Kp_Button1 to Kp_Button3 at
            // indices 0 to 2.
            for (int i = 0; i < buttons; i++)
                Buttons[i] = new Button(name + "_Button" + (i + 1), this);


            Loads = new Observable<int>[loads];
            for (int i = 0; i < loads; i++)
                Loads[i] = new Observable<int>(name + "_Load" + (i + 1), this);

            ExtraInputs = new Observable<int>[extraInputs];
            for (int i = 0; i < extraInputs; i++)
                ExtraInputs[i] = new Observable<int>(name + "_In" + (i + 1), this);
        }

        public static void GenSP(System.Action<string, string> act, bool hasFB, int buttons = 0, int loads = 0, int extraInputs = 0)
        {
        }

        public override int Debug
        {
            get => base.Debug;
            set
            {
                base.Debug = value;
                Loads.SetDebug(value);
                ExtraInputs.SetDebug(value);
                Buttons.Select(x => x.Press).SetDebug(value);
                // Without feedback every button shares the static ZeroFB, so skipping this keeps
                // one keypad from changing its debug level for all.
                if (HasFB)
                    Buttons.Select(x => x.FB).SetDebug(value);
            }
        }

        public IList<IObservable<int>> Loads { get; private set; }
        public IList<IButton> Buttons { get; private set; }
        public IList<IObservable<int>> ExtraInputs { get; private set; }
        public bool HasFB { get; private set; }
    }
}
