/*
 * Handler signature for events that pass an unsigned analog value.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public delegate void AnalogEventHandler(object sender, AnalogEventArgs args);
}
