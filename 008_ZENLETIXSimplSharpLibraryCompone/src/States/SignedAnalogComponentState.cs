/*
 * Signed analog state that parses incoming text as a 16-bit signed number and raises
 * OnProcessUpdate only when the value is first set or changes.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using System;

namespace ZENLETIX.SimplSharp.Library.Components.States
{
    public class SignedAnalogComponentState : ComponentState<short?>
    {
        public event SignedAnalogEventHandler OnProcessUpdate;

        public SignedAnalogComponentState() : base() { }

        public SignedAnalogComponentState(short state) : base(state) { }

        public SignedAnalogComponentState(short state, short initialState) : base(state, initialState) { }

        public override void UpdateState(string value)
        {
            // Accepts -32768 to 32767; other numbers or non-numeric text throw, and a null string
            // converts to 0.
            var v = Convert.ToInt16(value);
            if (!State.HasValue || !v.Equals(State))
            {
                State = v;
                if (OnProcessUpdate != null)
                    OnProcessUpdate(this, new SignedAnalogEventArgs(v));
            }
        }
    }
}
