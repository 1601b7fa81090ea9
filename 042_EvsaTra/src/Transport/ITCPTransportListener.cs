/*
 * Callbacks that report connection state, errors, received byte data and the start of
 * communication.
 */
namespace EvsaTra.Transport
{
	public interface ITCPTransportListener
	{
		void ConnectStatusChange(bool state);
		void ErrorChange(string error);
		void DataReceived(byte[] msg, int length);
		void StartComm();
	}
}
