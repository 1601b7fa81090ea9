using System;
using System.Text;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;
using Serilog;

namespace Dorrorel_SimplCommunicationsAdapter
{
    /// <summary>
    /// A link whose socket (or serial port) is on the SIMPL side, with ushort signals: the driver's connect requests
    /// and text go out through ComDriverConnectChanged (1/0) and ComDriverTransmitChanged; the program hands back
    /// the connection state (ComDriverConnectFeedback), the socket status (ComDriverStatus, 0-9) and received text.
    /// </summary>
    public class SimplCommunicationsAdapter : IDorrorelCommunication
    {
        static readonly Encoding Latin1 = Encoding.Latin1;
        ILogger _classLogger = Log.Logger.ForContext<SimplCommunicationsAdapter>();
        TaskCompletionSource<bool> _connectWait, _disconnectWait;

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext<SimplCommunicationsAdapter>();
        }

        /// <summary>The kind of link the program gives this driver (as the SIMPL program sets it).</summary>
        public ushort ComDriverCommunicationType { get; set; }

        public event EventHandler<ushort> ComDriverConnectChanged;
        public event EventHandler<string> ComDriverTransmitChanged;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<DataReceivedEventArgs> DataReceived;
        public event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        public bool IsConnected { get; private set; }
        public StatusCodes Status { get; private set; } = StatusCodes.Disconnected;
        public string ErrorMessage { get; private set; } = "";

        public void Connect()
        {
            ClassLogger?.Debug("Connecting");
            _disconnectWait?.TrySetResult(false);
            ComDriverConnectChanged?.Invoke(this, 1);
        }

        /// <summary>Asks the program to connect; completes on connected feedback, or when Disconnect is called.</summary>
        public Task ConnectAsync()
        {
            if (IsConnected) return Task.CompletedTask;
            var wait = _connectWait = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Connect();
            return IsConnected ? Task.CompletedTask : wait.Task;
        }

        public void Disconnect()
        {
            ClassLogger?.Debug("Disconnecting");
            _connectWait?.TrySetResult(false);
            ComDriverConnectChanged?.Invoke(this, 0);
        }

        /// <summary>Asks the program to disconnect; completes on disconnected feedback, or when Connect is called.</summary>
        public Task DisconnectAsync()
        {
            if (!IsConnected) { Disconnect(); return Task.CompletedTask; }
            var wait = _disconnectWait = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Disconnect();
            return !IsConnected ? Task.CompletedTask : wait.Task;
        }

        public void Send(string msg)
        {
            ClassLogger?.Verbose("Sending: [{Message}]", TextFunctions.ByteArrayToMixAscii(Latin1.GetBytes(msg ?? "")));
            ComDriverTransmitChanged?.Invoke(this, msg ?? "");
        }

        public void Send(byte[] msg) { Send(Latin1.GetString(msg)); }
        public Task SendAsync(string msg) { Send(msg); return Task.CompletedTask; }
        public Task SendAsync(byte[] msg) { Send(msg); return Task.CompletedTask; }

        /// <summary>The program's connection state: any value but 0 is connected.</summary>
        public void ComDriverConnectFeedback(ushort connected)
        {
            var isConnected = connected != 0;
            ClassLogger?.Debug("Connection Feedback: {Connected}", isConnected);
            IsConnected = isConnected;
            ConnectionChanged?.Invoke(this, new ConnectionChangedEventArgs { IsConnected = isConnected });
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
            Status = code;
            StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = code });
        }

        public void ComDriverReceived(string data)
        {
            ClassLogger?.Verbose("Received: [{Message}]", TextFunctions.ByteArrayToMixAscii(Latin1.GetBytes(data ?? "")));
            DataReceived?.Invoke(this, new DataReceivedEventArgs(data ?? ""));
        }
    }
}
