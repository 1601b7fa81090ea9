using ZENLETIX.SimplSharp.Library.Components.EventArguments;

namespace EvsaTra.Events
{
    /// <summary>
    /// A digital signal for SIMPL+: Payload is 1 for true, 0 for false.
    /// </summary>
    public class DigitalSigEventArgs : GenericEventArgs<ushort>
    {
        public DigitalSigEventArgs(bool state) : base((ushort)(state ? 1 : 0)) { }
    }
}
