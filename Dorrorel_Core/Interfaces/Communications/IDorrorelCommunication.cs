using System;
using System.Threading.Tasks;
using Dorrorel_Core.Interfaces.Global;

namespace Dorrorel_Core.Interfaces.Communications
{
    /// <summary>A link to a device (TCP, UDP, SSH, or a socket on the SIMPL side): text in and out, state and status events.</summary>
    public interface IDorrorelCommunication : IDorrorelLogger
    {
        event EventHandler<StatusChangedEventArgs> StatusChanged;
        event EventHandler<DataReceivedEventArgs> DataReceived;
        event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        bool IsConnected { get; }
        StatusCodes Status { get; }
        string ErrorMessage { get; }

        void Connect();
        Task ConnectAsync();
        void Disconnect();
        Task DisconnectAsync();
        void Send(string msg);
        void Send(byte[] msg);
        Task SendAsync(string msg);
        Task SendAsync(byte[] msg);
    }
}
