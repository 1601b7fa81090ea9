/*
 * Wraps a signed 16-bit analog value (-32768 to 32767) as an event payload.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;

namespace EvsaTra.Events
{
    public class SignedAnalogSigEventArgs : GenericEventArgs<short>
    {
        public SignedAnalogSigEventArgs(short value) : base(value) { }
    }
}
