/*
 * Acts as a communication endpoint that does no network work itself: connect, disconnect and send
 * requests go out as ExternalConnectChanged and ExternalTransmitChanged events for a host to carry
 * out. The host reports back through ExternalConnectFeedback, ExternalReceived and ExternalStatus,
 * which update IsConnected, Status and ErrorMessage and raise ConnectionChanged, DataReceived and
 * StatusChanged. ConnectAsync and DisconnectAsync wait for the matching connection feedback, or
 * stop waiting when the opposite operation cancels them. Byte messages are turned into strings
 * with Latin1, one character per byte, and text is logged through Serilog.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Serilog;
// ReSharper disable UnusedMember.Global

namespace AldeVan
{
    public partial class SimplPelvaTro : IDorrorelCommunication, IDorrorelLogger
    { 
        /// <summary>
        /// Connect and disconnect cancel each other: each connect creates a new _cancelConnection
        /// and cancels _cancelDisconnection, and each disconnect does the reverse. This lets a
        /// pending async wait end early when the opposite operation is called.
        /// </summary>
        private CancellationTokenSource _cancelConnection;
        private CancellationTokenSource _cancelDisconnection;

        /// <inheritdoc />
        public void Connect()
        {
            ClassLogger.Debug("Connecting");

            // The synchronous version only raises the request and returns. It does not wait for
            // ConnectExternalFeedback.
            _cancelConnection = new CancellationTokenSource();
            _cancelDisconnection?.Cancel();

            // Change connect to true
            ExternalConnectChanged?.Invoke(this, true);
        }

        public async Task ConnectAsync()
        {
            ClassLogger.Debug("Connecting Async");

            _cancelConnection = new CancellationTokenSource();
            _cancelDisconnection?.Cancel();

            var cancelConnectionSource = new TaskCompletionSource<bool>();
            // Turns cancellation of this source into a task, so that a later Disconnect or
            // DisconnectAsync can end the wait below.
            _cancelConnection.Token.Register(() => { cancelConnectionSource.SetResult(true); });

            // WhenAny finishes on whichever comes first, connected feedback or cancellation. It
            // does not throw and does not tell the caller which of the two ended the wait.
            await Task.WhenAny(ConnectToSystem(), cancelConnectionSource.Task);
        }

        /// <summary>
        /// Returns a task that completes on the first ConnectionChanged reporting connected. If
        /// IsConnected is already true, it returns a completed task and raises no request.
        /// </summary>
        private Task ConnectToSystem()
        {
            // If already connected then exit
            if (IsConnected)
            {
                return Task.CompletedTask;
            }

            var getMessageTask = new TaskCompletionSource<bool>();

            // The handler is subscribed before the request is raised. A host that calls
            // ExternalConnectFeedback synchronously from inside the ExternalConnectChanged handler
            // would otherwise be missed.
            ConnectionChanged += Connection;
            // Change connect to true
            ExternalConnectChanged?.Invoke(this, true);

            return getMessageTask.Task;

            void Connection(object sender, ConnectionChangedEventArgs connection)
            {
                // if not connected exit
                if (!connection.IsConnected)
                    return;

                // The handler completes the task once and then removes itself, so later connection
                // changes cannot complete the task again.
                getMessageTask.SetResult(true);

                ConnectionChanged -= Connection;
            }
        }

        public event EventHandler<bool> ExternalConnectChanged;

        /// <inheritdoc />
        public void Disconnect()
        {
            ClassLogger.Debug("Disconnecting");
            _cancelDisconnection = new CancellationTokenSource();
            _cancelConnection?.Cancel();

            // Change connect to false
            ExternalConnectChanged?.Invoke(this, false);
        }

        public async Task DisconnectAsync()
        {
            ClassLogger.Debug("Disconnecting Async");

            _cancelDisconnection = new CancellationTokenSource();
            _cancelConnection?.Cancel();

            var cancelDisconnectionSource = new TaskCompletionSource<bool>();
            // Works like ConnectAsync: a call to Connect or ConnectAsync cancels
            // _cancelDisconnection, which ends this wait.
            _cancelDisconnection.Token.Register(() => { cancelDisconnectionSource.SetResult(true); });

            await Task.WhenAny(CommsDisconnect(), cancelDisconnectionSource.Task);
        }

        /// <summary>
        /// Mirrors ConnectToSystem. It completes on the first feedback reporting disconnected, and
        /// it returns at once, raising nothing, when IsConnected is already false.
        /// </summary>
        private Task CommsDisconnect()
        {
            // If already disconnected then exit
            if (!IsConnected)
            {
                return Task.CompletedTask;
            }

            var getMessageTask = new TaskCompletionSource<bool>();

            ConnectionChanged += Connection;
            // Change connect to false
            ExternalConnectChanged?.Invoke(this, false);

            return getMessageTask.Task;

            // When the connection outputs change to disconnect it is complete
            void Connection(object sender, ConnectionChangedEventArgs connection)
            {
                // if connected exit
                if (connection.IsConnected)
                    return;

                getMessageTask.SetResult(true);

                ConnectionChanged -= Connection;
            }
        }

        public event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;
        public bool IsConnected { get; private set; }

        /// <inheritdoc />
        public void ExternalConnectFeedback(bool connectFeedback)
        {
            ClassLogger.Debug("Connection Feedback: {Message}", connectFeedback);
            // IsConnected is set before the event is raised, so handlers and the pending waits see
            // the new state.
            IsConnected = connectFeedback;
            ConnectionChanged?.Invoke(this, new ConnectionChangedEventArgs {IsConnected = connectFeedback});
        }

        public ILogger ClassLogger
        {
            get => _classLogger;
            // Each assigned logger is given this class's context, so log entries carry the source
            // type.
            set => _classLogger = value?.ForContext<SimplPelvaTro>();
        }
    }

    public partial class SimplPelvaTro
    {
        /// <summary>
        /// Defaults to the global Serilog logger, so logging works before any ClassLogger is
        /// assigned.
        /// </summary>
        private ILogger _classLogger = Log.Logger.ForContext<SimplPelvaTro>();

        public SimplPelvaTro()
        {
            // Status is kept in step only through this subscription. Because it is registered in
            // the constructor, it runs before any handler added later.
            StatusChanged += (sender, args) => Status = args.Status;
        }

        /// <inheritdoc />
        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public void ExternalReceived(string data)
        {
            // The received string is encoded with Latin1 so that each character up to 255 becomes
            // one byte, and the bytes are formatted by TextFunctions.ByteArrayToMixAscii for the
            // log.
            ClassLogger.Verbose("Received: [{Message}]",
                TextFunctions.ByteArrayToMixAscii(
                    Encoding.GetEncoding("Latin1").GetBytes(data)));

            // Broadcast the received data
            DataReceived?.Invoke(this, new DataReceivedEventArgs(data));
        }

        /// <summary>
        /// Completes synchronously once the event has been raised. Nothing waits for the host to
        /// actually transmit.
        /// </summary>
        public Task SendAsync(string msg)
        {
            ClassLogger.Verbose("Sending Async: [{Message}]", msg);
            ExternalTransmitChanged?.Invoke(this, msg);
            return Task.CompletedTask;
        }

        public Task SendAsync(byte[] msg)
        {
            ClassLogger.Verbose("Sending Async: [{Message}]",
                TextFunctions.ByteArrayToMixAscii(msg));
            ExternalTransmitChanged?.Invoke(this, ConvertToSting(msg));
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public void Send(string msg)
        {
            ClassLogger.Verbose("Sending: [{Message}]", msg);
            ExternalTransmitChanged?.Invoke(this, msg);
        }

        public void Send(byte[] msg)
        {
            ClassLogger.Verbose("Sending: [{Message}]",
                TextFunctions.ByteArrayToMixAscii(msg));
            ExternalTransmitChanged?.Invoke(this, ConvertToSting(msg));
        }

        private string ConvertToSting(byte[] msg)
        {
            return Encoding.GetEncoding("Latin1").GetString(msg);
        }

        public event EventHandler<string> ExternalTransmitChanged;
    }

    public partial class SimplPelvaTro
    {
        /// <inheritdoc />
        public string ErrorMessage { get; private set; }

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public StatusCodes Status { get; private set; }

        /// <summary>
        /// Maps status codes 0–9 to a StatusCodes value and an ErrorMessage. Any other value
        /// changes nothing and raises no event. The mapping is not one-to-one: 3 and 9 both report
        /// Error, and 7 sets "DNS Failed" but reports ConnectFailed.
        /// </summary>
        public void ExternalStatus(ushort status)
        {
            ClassLogger.Debug("Status Feedback: {Message}", status);

            switch (status)
            {
                case 0 /*Connected*/:
                    // Non-fault states (0, 1, 2, 6 and 8) clear any previous error text.
                    ErrorMessage = "";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.Connected});
                    break;
                case 1 /*Connecting*/:
                    ErrorMessage = "";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.Connecting});
                    break;
                case 2 /*WaitingToConnect*/:
                    ErrorMessage = "";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.WaitingToConnect});
                    break;
                case 3 /*ConnectFailed*/:
                    // ErrorMessage is assigned before StatusChanged is raised, so handlers can
                    // read the matching text.
                    ErrorMessage = "Error";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.Error});
                    break;
                case 4 /*BrokenByRemote*/:
                    ErrorMessage = "Broken Remotely";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.BrokenByRemote});
                    break;
                case 5 /*BrokenByLocal*/:
                    ErrorMessage = "Broken Locally";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.BrokenByLocal});
                    break;
                case 6 /*HoldingBroken*/:
                    ErrorMessage = "";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.HoldingBroken});
                    break;
                case 7 /*DnsFailed*/:
                    ErrorMessage = "DNS Failed";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.ConnectFailed});
                    break;
                case 8 /*MaintainingBroken*/:
                    ErrorMessage = "";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.MaintainingBroken});
                    break;
                case 9 /*WrongSocketClassForAddress*/:
                    ErrorMessage = "Link Lost";
                    StatusChanged?.Invoke(this,
                        new StatusChangedEventArgs
                            {Status = StatusCodes.Error});
                    break;
            }
        }
    }
}
