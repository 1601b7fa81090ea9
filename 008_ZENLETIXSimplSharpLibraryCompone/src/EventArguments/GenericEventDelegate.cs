/*
 * Handler signature for events that pass a generic typed payload.
 */
namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public delegate void GenericEventHandler<T>(object sender, GenericEventArgs<T> args);
}
