/*
 * Handler signature for events that pass a digital value.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public delegate void DigitalEventHandler(object sender, DigitalEventArgs args);
}
