/*
 * Handler signature for events that pass a boolean value.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public delegate void BooleanEventHandler(object sender, BooleanEventArgs args);
}
