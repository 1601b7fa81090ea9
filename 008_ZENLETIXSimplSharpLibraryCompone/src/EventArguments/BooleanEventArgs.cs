/*
 * Event arguments carrying a boolean value, false when built without one.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public class BooleanEventArgs : GenericEventArgs<bool>
    {
        public BooleanEventArgs() : base(false) { }

        public BooleanEventArgs(bool Payload) : base(Payload) { }
    }
}
