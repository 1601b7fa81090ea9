/*
 * Describes a TCP server that is addressed per client by a uint index. WaitForConnectionsAlways
 * takes a callback that receives the server and a client index. The other members use that index
 * to query the peer address, port and connection state, check or receive data, send a byte count,
 * or disconnect the client, and Stop ends the server.
 */
using System;

namespace TalraTix
{
    public interface ITCPServer_wrap
    {
        int Port { get; }
        bool SSL { get; }
        void WaitForConnectionsAlways(Action<ITCPServer_wrap, uint> act);
        string GetAddressServerAcceptedConnectionFromForSpecificClient(uint clientIndex);
        int GetPortNumberServerAcceptedConnectionFromForSpecificClient(uint clientIndex);
        bool ClientConnected(uint clientIndex);
        byte[] GetIncomingDataBufferForSpecificClient(uint clientIndex);
        bool GetIfDataAvailableForSpecificClient(uint clientIndex);
        int ReceiveData(uint clientIndex);
        int SendData(uint clientIndex, byte[] buf, int len);
        void Stop();
        void Disconnect(uint clientIndex);
        void DisconnectAll();
    }
}
