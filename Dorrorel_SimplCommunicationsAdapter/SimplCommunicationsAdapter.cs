using System;
using System.Text;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;

namespace Dorrorel_SimplCommunicationsAdapter
{
    /// <summary>
    /// A link whose socket (or serial port) is on the SIMPL side, with ushort signals: the driver's connect requests
    /// and text go out through ComDriverConnectChanged (1/0) and ComDriverTransmitChanged; the program hands back
    /// the connection state (ComDriverConnectFeedback), the socket status (ComDriverStatus, 0-9) and received text.
    /// </summary>
    public class SimplCommunicationsAdapter : DorrorelCommunicationBase
    {
        static readonly Encoding Latin1 = Encoding.Latin1;
        TaskCompletionSource<bool> _connectWait, _disconnectWait;

        /// <summary>The kind of link the program gives this driver (as the SIMPL program sets it).</summary>
        public ushort ComDriverCommunicationType { get; set; }

        public event EventHandler<ushort> ComDriverConnectChanged;
        public event EventHandler<string> ComDriverTransmitChanged;

        public override void Connect()
        {
            ClassLogger?.Debug("Connecting");
            _disconnectWait?.TrySetResult(false);
            ComDriverConnectChanged?.Invoke(this, 1);
        }

        /// <summary>Asks the program to connect; completes on connected feedback, or when Disconnect is called.</summary>
        public override Task ConnectAsync()
        {
            if (IsConnected) return Task.CompletedTask;
            var wait = _connectWait = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Connect();
            return IsConnected ? Task.CompletedTask : wait.Task;
        }

        public override void Disconnect()
        {
            ClassLogger?.Debug("Disconnecting");
            _connectWait?.TrySetResult(false);
            ComDriverConnectChanged?.Invoke(this, 0);
        }

        /// <summary>Asks the program to disconnect; completes on disconnected feedback, or when Connect is called.</summary>
        public override Task DisconnectAsync()
        {
            if (!IsConnected) { Disconnect(); return Task.CompletedTask; }
            var wait = _disconnectWait = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Disconnect();
            return !IsConnected ? Task.CompletedTask : wait.Task;
        }

        public override void Send(string msg)
        {
            ClassLogger?.Verbose("Sending: [{Message}]", TextFunctions.ByteArrayToMixAscii(Latin1.GetBytes(msg ?? "")));
            ComDriverTransmitChanged?.Invoke(this, msg ?? "");
        }

        public override void Send(byte[] msg) { Send(Latin1.GetString(msg)); }

        /// <summary>The program's connection state: any value but 0 is connected.</summary>
        public void ComDriverConnectFeedback(ushort connected)
        {
            var isConnected = connected != 0;
            ClassLogger?.Debug("Connection Feedback: {Connected}", isConnected);
            SetConnected(isConnected, true);
            (isConnected ? _connectWait : _disconnectWait)?.TrySetResult(true);
        }

        /// <summary>The SIMPL socket status (0 connected ... 9); other values are ignored.</summary>
        public void ComDriverStatus(ushort status)
        {
            ClassLogger?.Debug("Status Feedback: {Status}", status);
            StatusCodes code;
            string message;
            switch (status)
            {
                case 0: code = StatusCodes.Connected; message = ""; break;
                case 1: code = StatusCodes.Connecting; message = ""; break;
                case 2: code = StatusCodes.WaitingToConnect; message = ""; break;
                case 3: code = StatusCodes.ConnectFailed; message = "Connect failed"; break;
                case 4: code = StatusCodes.BrokenByRemote; message = "Broken remotely"; break;
                case 5: code = StatusCodes.BrokenByLocal; message = "Broken locally"; break;
                case 6: code = StatusCodes.HoldingBroken; message = ""; break;
                case 7: code = StatusCodes.AddressResolutionFailed; message = "DNS failed"; break;
                case 8: code = StatusCodes.MaintainingBroken; message = ""; break;
                case 9: code = StatusCodes.ConnectionLost; message = "Link lost"; break;
                default: return;
            }
            ErrorMessage = message;
            SetStatus(code);
        }

        public void ComDriverReceived(string data)
        {
            ClassLogger?.Verbose("Received: [{Message}]", TextFunctions.ByteArrayToMixAscii(Latin1.GetBytes(data ?? "")));
            RaiseDataReceived(data ?? "");
        }
    }
}
