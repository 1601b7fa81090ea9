/*
 * Event arguments carrying a string; the parameterless constructor leaves the payload null.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public class StringEventArgs : GenericEventArgs<string>
    {
        public StringEventArgs() : base(null) { }

        public StringEventArgs(string Payload) : base(Payload) { }
    }
}
