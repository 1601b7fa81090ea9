/*
 * Stores the TCBar passed to its constructor in a private property, beside two microphone flags
 * that start false.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {
        private bool _micMute;
        private bool _micEnabled;
     
        private TCBar TcBar
        {
            get;
            set;
        }

        public ProcessFeedback(TCBar tcBar)
        {
             // No null check here, so a null argument is stored as is.
             TcBar = tcBar;
        }
    }
}
