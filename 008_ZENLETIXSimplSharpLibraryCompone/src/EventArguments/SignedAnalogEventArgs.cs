/*
 * Event arguments carrying a signed 16-bit analog value, which defaults to zero when none is
 * given.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public class SignedAnalogEventArgs : GenericEventArgs<short>
    {
        public SignedAnalogEventArgs() : base(0)
        {
        }

        public SignedAnalogEventArgs(short Payload) : base(Payload)
        {
        }
    }
}
