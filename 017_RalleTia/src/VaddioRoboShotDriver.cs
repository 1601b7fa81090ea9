/*
 * Drives a RoboShot camera over a text command link passed in as an IDorrorelCommunication.
 * Register attaches the receive handler and connects the link. Status changes from the link are
 * mapped onto the driver's own StatusCodes, and once the link is connected, the first token that
 * comes back decides whether the driver reaches Initialized. Received text is buffered and split
 * on "> " into messages, and Welcome or OK messages are raised through a private token event. Pan,
 * tilt, zoom and preset calls send one command at a time through a semaphore, and each waits for
 * an OK token or 500 ms.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Dorrorel_Core.Interfaces.Sources;
using Serilog;

namespace RalleTia
{
    /// <summary>
    /// Lifecycle states reported through Status. Every link state is folded into Disconnected,
    /// Connecting or Connected, and Initializing and Initialized follow a successful connection.
    /// </summary>
    public enum StatusCodes
    {
        Error,
        Disconnected,
        Connecting,
        Connected,
        Initializing,
        Registering,
        Subscribing,
        Initialized
    }

    public class VaddioRoboShotDriver : IDorrorelCamera, IDorrorelLogger, IDorrorelRegistration, IDorrorelPanControl, IDorrorelZoomControl, IDorrorelPreset
    {
        #region Fields

        /// <summary>
        /// StatusChanged on this link is subscribed for the driver's whole lifetime, but
        /// DataReceived is subscribed only between Register and Unregister.
        /// </summary>
        private readonly IDorrorelCommunication _communicationDriver;

        #region Property Fields

        /// <summary>
        /// Holds text received across DataReceived calls until a "&gt; " delimiter completes a
        /// message. 255 is only the starting capacity; the receive handler clears the buffer once
        /// it passes 10000 characters.
        /// </summary>
        private readonly StringBuilder _receiveBuffer = new StringBuilder(255);

        #endregion Property Fields

        /// <summary>
        /// A count of 1 with a maximum of 1 makes this a lock, so only one command at a time has a
        /// reply handler waiting on CommandResponseTokenReceived.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

        #endregion Fields

        #region Constructors

        public VaddioRoboShotDriver(IDorrorelCommunication communicationDriver)
        {
            _communicationDriver = communicationDriver;
            // Subscribed here rather than in Register, so link status is tracked before Register
            // and after Unregister as well.
            _communicationDriver.StatusChanged += OnCommunicationDriverOnStatusChanged;
        }

        #endregion Constructors

        /// <summary>
        /// Raised only for messages containing Welcome or OK. Its listeners are the startup handler
        /// and the per-command handler in SendAndWaitForResponse.
        /// </summary>
        private event EventHandler<DataReceivedEventArgs> CommandResponseTokenReceived;

        #region Methods

        private void CommunicationDriverOnDataReceived(object sender, DataReceivedEventArgs e)
        {
            // The chunk is turned into bytes with ISO-8859-1, which maps each character 0–255 to a
            // single byte, for the mixed-ASCII log rendering.
            ClassLogger.Debug("RoboShot Driver Received: [{Message}]",
                TextFunctions.ByteArrayToMixAscii(Encoding.GetEncoding("ISO-8859-1").GetBytes(e.String)));
            _receiveBuffer.Append(e.String);

            // The size check runs after appending, so on overflow the whole buffer is dropped,
            // complete messages included, and nothing from this chunk is parsed.
            if (_receiveBuffer.Length > 10000)
            {
                PublishError("Receive Buffer is too large. Clearing");
                _receiveBuffer.Clear();
                return;
            }

            int index;
            // Extracts every complete message. For example, the buffer "A> B> C" yields "A", then
            // "B", and leaves "C" for the next chunk. The Remove call takes index + 2 characters
            // so the delimiter goes too.
            do
            {
                index = _receiveBuffer.ToString().IndexOf("> ", StringComparison.Ordinal);

                if (index != -1)
                {
                    var message = _receiveBuffer.ToString().Substring(0, index);
                    _receiveBuffer.Remove(0, index + 2);

                    // An empty message comes from a leading "> " or from "> > ". Because continue
                    // jumps to the while test and index is 0 there, the loop carries on.
                    if (message.Length == 0) continue;

                    // Case order matters: a message containing both "error" and "OK" is only
                    // published as an error and never raised. Contains is ordinal and
                    // case-sensitive, so "Error" does not match the error case.
                    switch (message)
                    {
                        case var _ when message.Contains("Welcome"):
                            ClassLogger.Verbose("-->And it was parsed as Welcome Message");
                            CommandResponseTokenReceived?.Invoke(
                                this,
                                new DataReceivedEventArgs(message)
                            );
                            break;
                        case var _ when message.Contains("error"):
                            PublishError($"[{message}] was parsed as an Error Message");
                            break;
                        case var _ when message.Contains("OK"):
                            ClassLogger.Verbose("-->And it was parsed as a valid response Message");
                            CommandResponseTokenReceived?.Invoke(
                                this,
                                new DataReceivedEventArgs(message)
                            );
                            break;
                        default:
                            ClassLogger.Verbose("-->And it was parsed as a non valid message");
                            break;
                    }
                }
            } while (index > -1);
        }

        /// <summary>
        /// Used for buffer overflow and error replies. It logs the message and raises ErrorReceived
        /// with it.
        /// </summary>
        internal void PublishError(string msg)
        {
            ClassLogger.Error("{Message}", msg);
            ErrorReceived?.Invoke(this, msg);
        }

        #endregion Methods

        #region IDorrorelLogger Members

        public ILogger ClassLogger
        {
            get => _classLogger;
            set
            {
                // This class keeps a copy scoped to VaddioRoboShotDriver, while the link receives
                // the unscoped logger as given, null included.
                _classLogger = value?.ForContext<VaddioRoboShotDriver>();
                _communicationDriver.ClassLogger = value; //pass on the logger to the Communication Driver
            }
        }

        #endregion IDorrorelLogger Members

        #region IDorrorelCommunicationRegistration Members

        private void OnCommunicationDriverOnStatusChanged(object obj, StatusChangedEventArgs args)
        {
            ClassLogger.Debug("Communication Driver status Changed to {Status}", args.Status);

            // Only the link's Connected state maps to Connected. Error and every closing or
            // failing state map to Disconnected, and the in-progress states map to Connecting.
            switch (args.Status)
            {
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Disconnected:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Connecting:
                    Status = StatusCodes.Connecting;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Connected:
                    Status = StatusCodes.Connected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Error:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Reconnecting:
                    Status = StatusCodes.Connecting;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Disconnecting:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.ConnectionLost:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Opening:
                    Status = StatusCodes.Connecting;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Closed:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Resolving:
                    Status = StatusCodes.Connecting;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.ConnectionRefused:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Timeout:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.HostUnreachable:
                    Status = StatusCodes.Disconnected;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.Authenticating:
                    Status = StatusCodes.Connecting;
                    break;
                case Dorrorel_Core.Interfaces.Communications.StatusCodes.WaitingForRetry:
                    Status = StatusCodes.Connecting;
                    break;
                default:
                    // An unmapped link state throws out of the event handler before IsConnected is
                    // updated.
                    throw new ArgumentOutOfRangeException();
            }

            // The setter raises ConnectionChanged only when the value actually flips.
            IsConnected = args.Status == Dorrorel_Core.Interfaces.Communications.StatusCodes.Connected;

            //Initialize the Device
            if (!IsConnected) return;

            // On connect, Status moves to Connected and then straight to Initializing, so
            // StatusChanged listeners see both in turn.
            Status = StatusCodes.Initializing;

            ClassLogger.Debug("Communication Driver is Connected. Waiting for Tesira Welcome Message");

            // Status stays Initializing until the first Welcome or OK token arrives. Commands are
            // not held back meanwhile, because they check only IsConnected.
            CommandResponseTokenReceived += OnStartupCommunication;
        }

        /// <summary>
        /// Handles the first Welcome or OK token after connecting. It detaches itself before
        /// acting, so it runs once per connection. A non-Welcome first token disconnects the link
        /// and returns after the 200 ms delay.
        /// </summary>
        private async void OnStartupCommunication(object sender, DataReceivedEventArgs e)
        {
            while (true)
            {
                var isWelcome = e.String.Contains("Welcome");
                CommandResponseTokenReceived -= OnStartupCommunication;

                if (isWelcome)
                {
                    ClassLogger.Debug("RoboShot Camera Initialized");
                    Status = StatusCodes.Initialized;
                    return;
                }

                // The disconnection this triggers comes back as link status events through
                // OnCommunicationDriverOnStatusChanged, which sets Status and IsConnected.
                Unregister();
                await Task.Delay(200);
                return;
            }
        }

        #endregion IDorrorelCommunicationRegistration Members

        #region IDorrorelPanControl Members

        /// <summary>
        /// The movement methods are async void, so the caller regains control at the first await.
        /// The reply string is discarded, and nothing is sent while disconnected.
        /// </summary>
        public async void Down()
        {
            if (!IsConnected) return;

            await SendCommand("camera tilt down");
        }

        public async void Left()
        {
            if (!IsConnected) return;

            await SendCommand("camera pan left");
        }

        /// <summary>
        /// The tilt stop is sent only after the pan stop has received its OK reply or timed out,
        /// which can be up to 500 ms later.
        /// </summary>
        public async void PanStop()
        {
            if (!IsConnected) return;

            await SendCommand("camera pan stop");
            await SendCommand("camera tilt stop");
        }

        public async void Right()
        {
            if (!IsConnected) return;

            await SendCommand("camera pan right");
        }

        public async void Up()
        {
            if (!IsConnected) return;

            await SendCommand("camera tilt up");
        }

        #endregion IDorrorelPanControl Members

        #region IDorrorelPreset Members

        /// <summary>
        /// Sends nothing to the camera.
        /// </summary>
        public void ClearPreset(byte presetNumber)
        {
            //Not supported
        }

        public async void SetPreset(byte presetNumber)
        {
            if (!IsConnected) return;
            // Only presets 1–9 are sent. For example, SetPreset(3) sends "camera preset store 3",
            // while 0 or 10 returns without sending.
            if (presetNumber < 1 || presetNumber > 9) return;

            await SendCommand($"camera preset store {presetNumber}");
        }

        public async void RecallPreset(byte presetNumber)
        {
            if (!IsConnected) return;
            if (presetNumber < 1 || presetNumber > 9) return;

            await SendCommand($"camera preset recall {presetNumber}");
        }

        #endregion IDorrorelPreset Members

        #region IDorrorelRegistration Members

        /// <summary>
        /// If the link already reports connected, nothing is attached and Connect is not called.
        /// </summary>
        public void Register()
        {
            if (_communicationDriver.IsConnected) return;

            ClassLogger.Debug("Connecting to RoboShot Camera");

            _communicationDriver.DataReceived += CommunicationDriverOnDataReceived;
            _communicationDriver.Connect();
        }

        /// <summary>
        /// The StatusChanged subscription from the constructor stays in place, so status is still
        /// tracked after this call.
        /// </summary>
        public void Unregister()
        {
            _communicationDriver.DataReceived -= CommunicationDriverOnDataReceived;
            ClassLogger.Debug("Disconnecting from RoboShot Camera");
            _communicationDriver.Disconnect();
        }

        #endregion IDorrorelRegistration Members

        #region Communication Members

        private async Task<string> SendAndWaitForResponse(string cmd)
        {
            var commandTcs = new TaskCompletionSource<string>();

            var commandTimeSpan = TimeSpan.FromMilliseconds(500);

            var timeoutCancellationTokenSource = new CancellationTokenSource();

            timeoutCancellationTokenSource.CancelAfter(commandTimeSpan);

            // When the 500 ms timer fires, the pending task is cancelled. TrySetCanceled does
            // nothing if a reply has already completed it.
            var t = timeoutCancellationTokenSource.Token.Register(() => commandTcs.TrySetCanceled());

            void CommandResponseTokenReceivedHandler(object sender, DataReceivedEventArgs args)
            {
                // Tokens without OK, such as a Welcome, are ignored, and the wait continues until
                // a valid reply or the timeout.
                if (!args.String.Contains("OK"))
                {
                    ClassLogger.Warning("RoboShot reply with an invalid message. Waiting...");
                    return;
                }

                commandTcs.SetResult(args.String);
            }

            // The handler is attached before sending so that a fast reply is not missed.
            CommandResponseTokenReceived += CommandResponseTokenReceivedHandler;

            ClassLogger.Debug("Sending [{Message}]",
                TextFunctions.ByteArrayToMixAscii(Encoding.GetEncoding("ISO-8859-1").GetBytes(cmd)));

            await _communicationDriver.SendAsync(cmd);

            try
            {
                // Awaiting a cancelled completion source throws TaskCanceledException, which is
                // how the timeout reaches the catch.
                return await commandTcs.Task;
            }
            catch (TaskCanceledException)
            {
                ClassLogger.Warning("Sending Command Timed out while waiting for valid response");
            }
            finally
            {
                // Runs after both a reply and a timeout, so no stale handler stays attached to
                // later commands.
                CommandResponseTokenReceived -= CommandResponseTokenReceivedHandler;
                t.Dispose();
            }

            // Reached only on timeout, so callers get an empty string instead of a reply.
            return "";
        }

        internal async Task<string> SendCommand(string cmd)
        {
            // This check only logs. WaitAsync is what actually waits.
            if (_semaphoreSlim.CurrentCount == 0)
                ClassLogger.Verbose("Semaphore is locked. Waiting for it to be released");

            await _semaphoreSlim.WaitAsync();
            try
            {
                // A null command is sent as an empty string.
                return await SendAndWaitForResponse(cmd ?? "");
            }
            finally
            {
                // The release is in finally so a failing send does not leave later commands
                // blocked.
                _semaphoreSlim.Release();
            }
        }

        #endregion Communication Members

        #region IDorrorelCamera Members

        public event EventHandler<bool> ConnectionChanged;

        private bool _isConnected;

        /// <summary>
        /// Set only from link status events, and true only while the link reports Connected.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            private set
            {
                if (_isConnected == value) return;
                ClassLogger.Debug("RoboShot Connection Changed to {Value}", value);
                _isConnected = value;
                ConnectionChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<string> ErrorReceived;

        /// <summary>
        /// Taken from Serilog's static Log.Logger when the object is constructed, scoped to this
        /// class, until ClassLogger is assigned.
        /// </summary>
        private ILogger _classLogger = Log.Logger.ForContext<VaddioRoboShotDriver>();

        #region Property Fields

        private StatusCodes _status = StatusCodes.Disconnected;

        #endregion Property Fields

        /// <summary>
        /// Changes are logged at Information level, and StatusChanged is raised only when the value
        /// differs.
        /// </summary>
        public StatusCodes Status
        {
            get => _status;
            private set
            {
                if (_status == value) return;
                ClassLogger.Information("RoboShot Status Changed to {Value}", value);
                _status = value;
                StatusChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<StatusCodes> StatusChanged;

        #endregion IDorrorelCamera Members

        #region IDorrorelZoomControl Members

        /// <summary>
        /// Same pattern as the pan methods: one command, sent only while connected, with the reply
        /// discarded.
        /// </summary>
        public async void ZoomIn()
        {
            if (!IsConnected) return;

            await SendCommand("camera zoom in");
        }

        public async void ZoomOut()
        {
            if (!IsConnected) return;

            await SendCommand("camera zoom out");
        }

        /// <summary>
        /// Sends the zoom stop. Like the other commands, it waits behind any command still awaiting
        /// its reply.
        /// </summary>
        public async void ZoomStop()
        {
            if (!IsConnected) return;

            await SendCommand("camera zoom stop");
        }

        #endregion IDorrorelZoomControl Members
    }
}
