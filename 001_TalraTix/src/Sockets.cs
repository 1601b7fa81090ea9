/*
 * Defines socket status and socket error enums with explicit integer values, plus TCP client and
 * stream contracts. IAMTCPClient exposes the remote IP and port and the server and SSL flags, and
 * it hands out an IAMStream. That stream offers line and char-buffer reads, writes, flush and
 * close. Both types are IDisposable.
 */
using System;

namespace TalraTix
{
	#region Sockets Functions

	/// <summary>
	/// Each value is fixed explicitly, so a raw int cast maps straight onto a member: for example,
	/// 4 is SOCKET_STATUS_BROKEN_REMOTELY.
	/// </summary>
	public enum SocketStatusAM : int
	{
		SOCKET_STATUS_NO_CONNECT = 0,
		SOCKET_STATUS_WAITING = 1,
		SOCKET_STATUS_CONNECTED = 2,
		SOCKET_STATUS_CONNECT_FAILED = 3,
		SOCKET_STATUS_BROKEN_REMOTELY = 4,
		SOCKET_STATUS_BROKEN_LOCALLY = 5,
		SOCKET_STATUS_DNS_LOOKUP = 6,
		SOCKET_STATUS_DNS_FAILED = 7,
		SOCKET_STATUS_DNS_RESOLVED = 8,
		SOCKET_STATUS_LINK_LOST = 9,
		SOCKET_STATUS_SOCKET_NOT_EXIST = 10
	}

	public enum SocketErrorCodesAM : int
	{
		SOCKET_OK = 0,
		SOCKET_INVALID_STATE = 1,
		SOCKET_NO_HOSTNAME_RESOLVE = 2,
		SOCKET_INVALID_PORT_NUMBER = 3,
		SOCKET_NOT_CONNECTED = 4,
		SOCKET_BUFFER_NOT_ALLOCATED = 5,
		SOCKET_ADDRESS_NOT_SPECIFIED = 6,
		SOCKET_OUT_OF_MEMORY = 7,
		SOCKET_CONNECTION_IN_PROGRESS = 8,
		SOCKET_UDP_SERVER_RECEIVE_ONLY = 9,
		SOCKET_NOT_ALLOWED_IN_SECURE_MODE = 10,
		SOCKET_SPECIFIED_PORT_ALREADY_IN_USE = 11,
		SOCKET_INVALID_CLIENT_INDEX = 12,
		SOCKET_MAX_CONNECTIONS_REACHED = 13,
		SOCKET_INVALID_ADDRESS_ADAPTER_BINDING = 14,
		SOCKET_OPERATION_PENDING = 15
	}
	#endregion

	#region Interface Definitions

	public interface IAMTCPClient : IDisposable
	{
		string RemoteIP { get; }
		int RemotePort { get; }
		bool IsServer { get; }
		bool SSL { get; }
		IAMStream GetStream();
	}
	public interface IAMStream : IDisposable
	{
		bool IsServer { get; }
		bool IsSSL { get; }
		string ReadLine();
		int Read(char[] buf, int off, int len);
		void WriteLine();
		void Write(string val);
		void WriteLine(string val);
		void Flush();
		void Close();
	}
	#endregion
}
