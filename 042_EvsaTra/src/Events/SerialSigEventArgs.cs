/*
 * Wraps a string value as the payload of a serial signal event.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;

namespace EvsaTra.Events
{
    public class SerialSigEventArgs : GenericEventArgs<string>
    {
        public SerialSigEventArgs(string value) : base(value) { }
    }
}
