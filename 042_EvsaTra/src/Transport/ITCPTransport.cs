/*
 * Contract for a TCP link: configure endpoint and credentials, connect, disconnect, and send text
 * or bytes.
 */
namespace EvsaTra.Transport
{
	public interface ITCPTransport
	{
		void Connect();
		void Disconnect();
		bool IsConnected();
		bool Configure(string ip, ushort port, string user, string password);
		void SendMessage(string msg);
		void SendMessage(byte[] msg, int length);
	}
}
