/*
 * Handler signature for events that pass a signed analog value.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public delegate void SignedAnalogEventHandler(object sender, SignedAnalogEventArgs args);
}
