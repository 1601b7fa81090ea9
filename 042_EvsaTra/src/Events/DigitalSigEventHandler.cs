/*
 * Signature for events that deliver DigitalSigEventArgs along with the object raising them.
 */
namespace EvsaTra.Events
{
	public delegate void DigitalSigEventHandler(object sender, DigitalSigEventArgs args);
}
