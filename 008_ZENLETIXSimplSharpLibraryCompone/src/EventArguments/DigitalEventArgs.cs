/*
 * Event arguments carrying a digital value as an unsigned 16-bit number, zero by default.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public class DigitalEventArgs : GenericEventArgs<ushort>
    {
        public DigitalEventArgs() : base(0)
        {
        }

        public DigitalEventArgs(ushort Payload) : base(Payload)
        {
        }
    }
}
