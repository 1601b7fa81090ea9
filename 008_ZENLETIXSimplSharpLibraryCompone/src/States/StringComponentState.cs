/*
 * String state that stores incoming text and raises OnProcessUpdate when the text differs from the
 * current value.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using System;

namespace ZENLETIX.SimplSharp.Library.Components.States
{
    public class StringComponentState : ComponentState<string>
    {
        public event StringEventHandler OnProcessUpdate;

        public StringComponentState() : base() { }

        public StringComponentState(string state) : base(state) { }

        public StringComponentState(string state, string initialState) : base(state, initialState) { }

        public override void UpdateState(string value)
        {
            // Null or empty input is ignored, so the state can never be set to an empty string and
            // no event fires for it.
            if (!String.IsNullOrEmpty(value))
            {
                var v = value;

                // Comparison is ordinal and case-sensitive, so "ON" followed by "on" counts as a
                // change.
                if (State == null || !v.Equals(State))
                {
                    State = v;
                    if (OnProcessUpdate != null)
                        OnProcessUpdate(this, new StringEventArgs(v));
                }
            }
        }
    }
}
