/*
 * Signature for events that deliver SignedAnalogSigEventArgs along with the object raising them.
 */
namespace EvsaTra.Events
{
	public delegate void SignedAnalogSigEventHandler(object sender, SignedAnalogSigEventArgs args);
}
