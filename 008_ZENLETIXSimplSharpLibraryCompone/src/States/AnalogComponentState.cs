/*
 * Unsigned analog state that parses incoming text as a 16-bit number and raises OnProcessUpdate
 * only when no value is stored yet or the new value differs from the stored one.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using System;

namespace ZENLETIX.SimplSharp.Library.Components.States
{
    public class AnalogComponentState : ComponentState<ushort?>
    {
        public event AnalogEventHandler OnProcessUpdate;

        public AnalogComponentState() : base() { }

        public AnalogComponentState(ushort state) : base(state) { }

        public AnalogComponentState(ushort state, ushort initialState) : base(state, initialState) { }

        public override void UpdateState(string value)
        {
            // Non-numeric text or numbers outside 0 to 65535 throw; a null string converts to 0.
            var v = Convert.ToUInt16(value);
            if (!State.HasValue || !v.Equals(State))
            {
                State = v;
                if (OnProcessUpdate != null)
                    OnProcessUpdate(this, new AnalogEventArgs(v));
            }
        }
    }
}
