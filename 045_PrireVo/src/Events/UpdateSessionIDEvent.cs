/*
 * Raises SessionIDUpdate when UpdateSessionIData wraps a session ID string in event arguments;
 * subscribed handlers run synchronously, and with none attached nothing happens.
 */
using System;
using PrireVo.EventArguments;

namespace PrireVo.Events
{
    public class UpdateSessionIDEvent
    {
        public event EventHandler<UpdateSessionIDEventArgs> SessionIDUpdate;

        protected virtual void OnSessionIDEventUpdate(UpdateSessionIDEventArgs e)
        {
            SessionIDUpdate?.Invoke(this, e);
        }
        public void UpdateSessionIData(string sessionID)
        {
            UpdateSessionIDEventArgs e = new UpdateSessionIDEventArgs(sessionID);
            OnSessionIDEventUpdate(e);
        }
    }
}
