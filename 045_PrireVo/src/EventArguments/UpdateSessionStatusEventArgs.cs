/*
 * Carries the connected or disconnected flag that session status handlers receive.
 */
namespace PrireVo.EventArguments
{
    public class UpdateSessionStatusEventArgs
    {
        public bool SessionConnected { get; set; }
        public UpdateSessionStatusEventArgs(bool status)
        {
            SessionConnected = status;
        }
    }
}
