/*
 * Event arguments carrying an unsigned 16-bit analog value; the parameterless constructor uses
 * zero.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public class AnalogEventArgs : GenericEventArgs<ushort>
    {
        public AnalogEventArgs() : base(0)
        {
        }

        public AnalogEventArgs(ushort Payload) : base(Payload)
        {
        }
    }
}
