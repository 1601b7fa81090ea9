/*
 * Sends crosspoint routing commands over an IDorrorelCommunication link, one route at a time.
 * Route holds a one-slot semaphore, checks the source and destination against the configured
 * maximums, swaps source 0 for BlankingSource, and connects on demand with a two-second limit. It
 * then sends an XPT line built from PanelId, the pair and Level, and waits WaitBetweenMessages
 * milliseconds before releasing the semaphore. Each route that gets a connection restarts a
 * one-shot timer that disconnects after a minute.
 */
using System;
using Dorrorel_Core.Interfaces.Communications;
using System.Threading.Tasks;
using System.Threading;
using Serilog;

namespace ZalraTra
{
    public class RossTalkDriver
    {
        private readonly IDorrorelCommunication _communicationDriver;
        private ILogger _classLogger = Log.Logger.ForContext<RossTalkDriver>();
        /// <summary>
        /// Created disarmed, with no period; Route sets it to fire once after 60000 ms, so every
        /// new route pushes the disconnect back.
        /// </summary>
        private readonly Timer _disconnectTimer;
        public string Level { get; set; } = "1";
        public ushort MaximumSources { get; set; } = 16;
        public ushort MaximumDestinations { get; set; } = 16;
        public ushort WaitBetweenMessages { get; set; } = 200;
        public ushort BlankingSource { get; set; } = 17;
        /// <summary>
        /// Every exit path of Route releases this gate, including the early returns before the try
        /// block.
        /// </summary>
        private readonly SemaphoreSlim _routeInProgress = new SemaphoreSlim(1, 1);
        private const int SERVER_CONNECTION_TIMEOUT_MINUTES = 1;

        public RossTalkDriver(IDorrorelCommunication communicationDriver)
        {
            ClassLogger.Verbose("Constructing Ross Talk Driver");
            _communicationDriver = communicationDriver;
            _disconnectTimer = new Timer(DisconnectTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// The timer calls this; Disconnect returns at once if the link is already down.
        /// </summary>
        private async void DisconnectTimerCallback(object state)
        {
            ClassLogger.Verbose("Disconnecting from server");
            await Disconnect();
        }

        /// <summary>
        /// Returns true at once if connected; otherwise races ConnectAsync against a 2000 ms delay.
        /// If the connect finishes first, only a RanToCompletion status counts as success, and a
        /// faulted or cancelled task is logged and gives false. On timeout it calls DisconnectAsync
        /// and returns false.
        /// </summary>
        async Task<bool> Connect()
        {
            if (_communicationDriver.IsConnected)
            {
                return true;
            }
            var timoutTask = Task.Delay(2000);
            var ConnectionTask = _communicationDriver.ConnectAsync();
            if (await Task.WhenAny(ConnectionTask, timoutTask) != timoutTask)
            {
                if (ConnectionTask.Status == TaskStatus.RanToCompletion)
                {
                    return true;
                }
                ClassLogger.Error(ConnectionTask.Exception, "RossTalk Driver Error: Connection to Video Router Failed");
                return false;
            }
            ClassLogger.Error("RossTalk Driver Error: Connection to Video Router Timed Out");
            await _communicationDriver.DisconnectAsync();

            return false;
        }

        /// <summary>
        /// Races DisconnectAsync against 100 ms and returns true when it finishes first, without
        /// checking the task's status.
        /// </summary>
        async Task<bool> Disconnect()
        {
            if (_communicationDriver.IsConnected == false)
            {
                return true;
            }

            var timeoutTask = Task.Delay(100);
            var disconnectionTask = _communicationDriver.DisconnectAsync();

            if (await Task.WhenAny(disconnectionTask, timeoutTask) != timeoutTask)
            {
                
                return true;
            }
            ClassLogger.Error("Disconnection Timed Out");
            return false;
        }
        public ILogger ClassLogger
        {
            // Stores the given logger with this class added as context.
            set { _classLogger = value?.ForContext<RossTalkDriver>(); }
            get { return _classLogger; }
        }

        public ushort PanelId { get; set; }

        public async Task Route(ushort source, ushort destination)
        {
            await _routeInProgress.WaitAsync();

            // The gate must be released here because the finally block below only covers the send.
            if (!ValidateSourceDestination(source, destination))
            {
                _routeInProgress.Release();
                return;
            }

            // send blanking source for source 0
            if (source == 0)
            {
                // The swap happens after validation, so BlankingSource (17 by default) is sent
                // even though it exceeds the default MaximumSources of 16.
                source = BlankingSource;
            }
            
            if (!await Connect())
            {
                _routeInProgress.Release();
                return;
            }
            
            _disconnectTimer.Change(60000,Timeout.Infinite);
            ClassLogger.Debug("Routing Source {Source} to Destination {Destination}",source,destination);
            try
            {
                await _communicationDriver.SendAsync(GetRoutingString(source,destination));
                // The delay stays inside the try, so the gate is held and consecutive sends are at
                // least WaitBetweenMessages ms apart.
                await Task.Delay(WaitBetweenMessages);
            }
            finally
            {
                _routeInProgress.Release();
            }

        }
        private string GetRoutingString(ushort source,ushort destination)
        {
            // For example, PanelId 0, source 3, destination 5 and Level "1" give "XPT I:0 S:3 D:5
            // L:1" followed by CR LF.
            return $"XPT I:{PanelId} S:{source} D:{destination} L:{Level}\r\n";
        }
        /// <summary>
        /// The bounds are inclusive: a value equal to its maximum passes, and 0 always passes.
        /// </summary>
        private bool ValidateSourceDestination(ushort source, ushort destination)
        {
            if (source > MaximumSources)
            {
                ClassLogger.Error("Source {Source} is outside the MaximumSources range of {MaximumSources}",source,MaximumSources);
                return false;
            }

            if (destination > MaximumDestinations)
            {
                ClassLogger.Error("Destination {Destination} is outside the MaximumDestinations range of {MaximumDestinations}",destination,MaximumDestinations);
                return false;
            }

            return true;
        }
    }
}
