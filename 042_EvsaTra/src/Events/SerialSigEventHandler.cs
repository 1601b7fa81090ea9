/*
 * Signature for events that deliver SerialSigEventArgs; the status components raise their
 * string-state changes with it.
 */
namespace EvsaTra.Events
{
	public delegate void SerialSigEventHandler(object sender, SerialSigEventArgs args);
}
