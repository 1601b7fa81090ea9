/*
 * Handler signature for events that pass a string value.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public delegate void StringEventHandler(object sender, StringEventArgs args);
}
