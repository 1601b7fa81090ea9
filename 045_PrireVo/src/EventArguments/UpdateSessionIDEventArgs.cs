/*
 * Carries either a session ID string or a connected flag; each constructor sets only its own
 * property, leaving the other at default.
 */
namespace PrireVo.EventArguments
{
    public class UpdateSessionIDEventArgs
    {
        public string SessionUUIDData { get; set; }
        public bool SessionConnected { get; set; }
        public UpdateSessionIDEventArgs(string stringData)
        {
            SessionUUIDData = stringData;
        }
        public UpdateSessionIDEventArgs(bool status)
        {
            SessionConnected = status;
        }
    }
}
