/*
 * Signature for events that deliver AnalogSigEventArgs along with the object raising them.
 */
namespace EvsaTra.Events
{
	public delegate void AnalogSigEventHandler(object sender, AnalogSigEventArgs args);
}
