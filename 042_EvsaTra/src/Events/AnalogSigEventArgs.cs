/*
 * Wraps an unsigned 16-bit analog value as an event payload.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;

namespace EvsaTra.Events
{
    public class AnalogSigEventArgs : GenericEventArgs<ushort>
    {
        public AnalogSigEventArgs(ushort value) : base(value) { }
    }
}
