/*
 * Boolean state fed by numeric text, where any number above zero is true and zero is false;
 * OnProcessUpdate fires only on the first value or a change.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using System;

namespace ZENLETIX.SimplSharp.Library.Components.States
{
    public class BooleanComponentState : ComponentState<bool?>
    {
        public event BooleanEventHandler OnProcessUpdate;

        public BooleanComponentState() : base() { }

        public BooleanComponentState(bool state) : base(state) { }

        public BooleanComponentState(bool state, bool initialState) : base(state, initialState) { }

        public override void UpdateState(string value)
        {
            // "0" gives false, "1" or "255" gives true; non-numeric or negative text throws.
            var v = (Convert.ToUInt16(value) > 0);
            if (!State.HasValue || !v.Equals(State))
            {
                State = v;
                if (OnProcessUpdate != null)
                    OnProcessUpdate(this, new BooleanEventArgs(v));
            }
        }
    }
}
