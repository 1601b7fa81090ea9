/*
 * Raises SessionStatusUpdate when UpdateSessionState wraps a connected flag in event arguments and
 * calls each subscribed handler synchronously; with no subscribers the call does nothing.
 */
using System;
using PrireVo.EventArguments;

namespace PrireVo.Events
{
    public class UpdateSessionStatusEvent
    {
        public event EventHandler<UpdateSessionStatusEventArgs> SessionStatusUpdate;

        protected virtual void OnSessionStatusEventUpdate(UpdateSessionStatusEventArgs e)
        {
            SessionStatusUpdate?.Invoke(this, e);
        }
        public void UpdateSessionState(bool status)
        {
            UpdateSessionStatusEventArgs e = new UpdateSessionStatusEventArgs(status);
            OnSessionStatusEventUpdate(e);
        }
    }
}
