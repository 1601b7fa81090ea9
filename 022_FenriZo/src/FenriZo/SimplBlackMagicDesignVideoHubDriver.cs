/*
 * Wraps a video hub protocol driver and its TCP client behind members that use ushort and string
 * values, as Crestron SIMPL code expects. Each public command takes 1-based port numbers and
 * checks them against the port counts the device last reported. It then converts them to 0-based
 * numbers and sends the command on a thread-pool task. Driver and TCP events travel the other way:
 * ports are shifted to 1-based, flags become ushorts, and the events are raised again as this
 * class's own. The constructor builds the loggers, the TCP client and the driver in that order. It
 * also hooks Crestron program and system events so the driver is unregistered when the program
 * stops or the system reboots.
 */
using System;
using System.Threading.Tasks;
using Crestron.SimplSharp;
using Dorrorel_BlackMagicDesignVideoHubDriver;
using Dorrorel_DotNetTcpClient;
using Dorrorel_Core.Interfaces.Communications;
using Serilog;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Events;
using LockChangedEventArgs = Dorrorel_BlackMagicDesignVideoHubDriver.LockChangedEventArgs;
using RoutingChangedEventArgs = Dorrorel_BlackMagicDesignVideoHubDriver.RoutingChangedEventArgs;

namespace FenriZo
{
    public class SimplBlackMagicDesignVideoHubDriver
    {
        #region Fields

        /// <summary>
        /// Gates the logger built in SetupLogger. The initializer ends at Error, so only Error and
        /// Fatal events pass until SetLogLevel lowers the level.
        /// </summary>
        private readonly LoggingLevelSwitch _loggingLevelSwitch = new(LogEventLevel.Information)
        {
            MinimumLevel = LogEventLevel.Error
        };

        /// <summary>
        /// SetupCommunicationsLogger replaces this instance during construction. The communications
        /// logger is bound to that replacement, and SetCommunicationsLogLevel adjusts it.
        /// </summary>
        private LoggingLevelSwitch _communicationsLoggingLevelSwitch = new(LogEventLevel.Information)
        {
            MinimumLevel = LogEventLevel.Error
        };

        /// <summary>
        /// Both counts come from the last DeviceInfoUpdated event and stay 0 until the device
        /// reports. Until then, every lock, route and label command fails its range check and is
        /// dropped.
        /// </summary>
        private ushort _inputCount;
        private ushort _outputCount;

        /// <summary>
        /// The constructor passes this client into _videoHubDriver, and IpAddress and Port
        /// configure it directly.
        /// </summary>
        private readonly DotNetTcpClient _tcpDriver;
        private readonly BlackMagicDesignVideoHubDriver _videoHubDriver;

        public event EventHandler<DeviceInfoChangedEventArgs> DeviceInfoChanged;
        public event EventHandler<InputLabelChangedEventArgs> InputLabelChanged;
        public event EventHandler<OutputLabelChangedEventArgs> OutputLabelChanged;
        public event EventHandler<LockedOutputChangedEventArgs> LockChanged;
        public event EventHandler<VideoHubRoutingChangedEventArgs> RoutingChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns immediately, because the range check and the send both run on a thread-pool
        /// task.
        /// </summary>
        public void ForceUnlockOutput(ushort index1Output)
        {
            Task.Run(async () =>
            {
                // Rejects ports above the reported count, e.g. 13 when the device reported 12
                // outputs.
                if (index1Output > _outputCount) return;

                // Subtracting 1 maps a 1-based port to a 0-based one, e.g. 5 becomes 4. An
                // argument of 0 wraps to 65535, which the next check rejects whenever the count is
                // below 65535.
                var index0Output = (ushort)(index1Output - 1U);
                if (index0Output > _outputCount) return;

                await _videoHubDriver.ForceUnlockOutputAsync(index0Output);
            });
        }

        /// <summary>
        /// Uses the same checks and conversion as ForceUnlockOutput, then asks the driver to unlock
        /// the output.
        /// </summary>
        public void UnlockOutput(ushort index1Output)
        {
            Task.Run(async () =>
            {
                if (index1Output > _outputCount) return;

                var index0Output = (ushort)(index1Output - 1U);
                if (index0Output > _outputCount) return;

                await _videoHubDriver.UnlockOutputAsync(index0Output);
            });
        }

        /// <summary>
        /// Uses the same checks and conversion as ForceUnlockOutput, then asks the driver to lock
        /// the output.
        /// </summary>
        public void LockOutput(ushort index1Output)
        {
            Task.Run(async () =>
            {
                if (index1Output > _outputCount) return;

                var index0Output = (ushort)(index1Output - 1U);
                if (index0Output > _outputCount) return;

                await _videoHubDriver.LockOutputAsync(index0Output);
            });
        }

        /// <summary>
        /// Takes the output first, but the driver call takes the 0-based input first. For example,
        /// Route(3, 7) sends SetRouteAsync(6, 2). If either port fails its range check, nothing is
        /// sent.
        /// </summary>
        public void Route(ushort index1Output, ushort index1Input)
        {
            Task.Run(async () =>
            {
                if (index1Output > _outputCount || index1Input > _inputCount) return;

                var index0Input = (ushort)(index1Input - 1U);
                var index0Output = (ushort)(index1Output - 1U);
                if (index0Input > _inputCount || index0Output > _outputCount) return;

                await _videoHubDriver.SetRouteAsync(index0Input, index0Output);
            });
        }

        /// <summary>
        /// Checks the port against the input count and passes the label to the driver unchanged.
        /// </summary>
        public void SetInputLabel(ushort index1Input, string label)
        {
            Task.Run(async () =>
            {
                if (index1Input > _inputCount) return;

                var index0Input = (ushort)(index1Input - 1U);
                if (index0Input > _inputCount) return;

                await _videoHubDriver.SetInputLabelAsync(index0Input, label);
            });
        }

        /// <summary>
        /// Checks the port against the output count and passes the label to the driver unchanged.
        /// </summary>
        public void SetOutputLabel(ushort index1Output, string label)
        {
            Task.Run(async () =>
            {
                if (index1Output > _outputCount) return;

                var index0Output = (ushort)(index1Output - 1U);
                if (index0Output > _outputCount) return;

                await _videoHubDriver.SetOutputLabelAsync(index0Output, label);
            });
        }

        /// <summary>
        /// Requests five status blocks, awaiting each request before sending the next. There is no
        /// range check, so this works before the port counts are known, and the replies surface
        /// through the driver events wired in InitializeDriverEvents.
        /// </summary>
        public void RefreshAll()
        {
            Task.Run(async () =>
            {
                await _videoHubDriver.RequestStatusDumpAsync("VIDEOHUB DEVICE");
                await _videoHubDriver.RequestStatusDumpAsync("INPUT LABELS");
                await _videoHubDriver.RequestStatusDumpAsync("OUTPUT LABELS");
                await _videoHubDriver.RequestStatusDumpAsync("VIDEO OUTPUT LOCKS");
                await _videoHubDriver.RequestStatusDumpAsync("VIDEO OUTPUT ROUTING");
            });
        }

        /// <summary>
        /// Passes straight to the driver. Unregister also runs automatically when the program stops
        /// or the system reboots.
        /// </summary>
        public void Register()
        {
            _videoHubDriver.Register();
        }

        public void Unregister()
        {
            _videoHubDriver.Unregister();
        }

        /// <summary>
        /// Each handler raises this class's matching event with 1-based ports. The null-conditional
        /// invoke skips events that have no subscribers.
        /// </summary>
        private void InitializeDriverEvents()
        {
            _videoHubDriver.DeviceInfoUpdated += (sender, args) =>
            {
                // Update our local counts first!
                _inputCount = (ushort)args.VideoInputCount;
                _outputCount = (ushort)args.VideoOutputCount;

                // Raised after the counts are stored, so a subscriber that sends commands from
                // this handler passes the range checks with the new counts.
                DeviceInfoChanged?.Invoke(this, new DeviceInfoChangedEventArgs
                {
                    FriendlyName = args.FriendlyName,
                    ModelName = args.ModelName,
                    Presence = args.Presence.ToString(),
                    UniqueId = args.UniqueId,
                    VideoInputCount = (ushort)args.VideoInputCount,
                    VideoOutputCount = (ushort)args.VideoOutputCount
                });

            };
            _videoHubDriver.InputLabelChanged += (sender, args) =>
            {
                // Adds 1 to the driver's port, the inverse of the minus-one in the commands, e.g.
                // port 0 arrives as 1.
                InputLabelChanged?.Invoke(this, new InputLabelChangedEventArgs
                {
                    Index1Port = (ushort)(args.Port + 1U),
                    Label = args.Label
                });
            };
            _videoHubDriver.OutputLabelChanged += (sender, args) =>
            {
                OutputLabelChanged?.Invoke(this, new OutputLabelChangedEventArgs
                {
                    Index1Port = (ushort)(args.Port + 1U),
                    Label = args.Label
                });
            };
            _videoHubDriver.OutputLockChanged += (sender, args) =>
            {
                // The lock status travels as the enum's ToString text because the payload holds a
                // string.
                LockChanged?.Invoke(this, new LockedOutputChangedEventArgs
                {
                    Index1Port = (ushort)(args.OutputPort + 1U),
                    Status = args.Status.ToString()
                });
            };
            _videoHubDriver.OutputRoutingChanged += (sender, args) =>
            {
                // Shifts both ports to 1-based, e.g. driver input 0 routed to output 4 arrives as
                // input 1, output 5.
                RoutingChanged?.Invoke(this, new VideoHubRoutingChangedEventArgs
                {
                    Index1InputPort = (ushort)(args.InputPort + 1U),
                    Index1OutputPort = (ushort)(args.OutputPort + 1U)
                });

            };

        }

        /// <summary>
        /// Unregisters the driver only when the program is stopping and ignores every other status
        /// event.
        /// </summary>
        private void CrestronEnvironmentOnProgramStatusEventHandler(eProgramStatusEventType programeventtype)
        {
            if (programeventtype != eProgramStatusEventType.Stopping) return;
            _videoHubDriver.Unregister();
        }

        /// <summary>
        /// Unregisters the driver only when the system is rebooting.
        /// </summary>
        private void CrestronEnvironmentOnSystemEventHandler(eSystemEventType systemeventtype)
        {
            if (systemeventtype != eSystemEventType.Rebooting) return;
            _videoHubDriver.Unregister();
        }

        private void CrestronEnvironmentOnEthernetEventHandler(EthernetEventArgs etherneteventargs)
        {
        }

        #endregion

        #region Logging

        /// <summary>
        /// Level follows Serilog's LogEventLevel order, from 0 Verbose to 5 Fatal, so 2 sets
        /// Information. Values above 5 are ignored and leave the current level in place.
        /// </summary>
        public void SetLogLevel(ushort level)
        {
            if (level > (ushort)LogEventLevel.Fatal) return;

            _loggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }

        /// <summary>
        /// Builds a console logger and an error-log logger that share _loggingLevelSwitch. It
        /// returns the error-log logger on a server platform and the console logger otherwise. Both
        /// sinks accept Verbose, so the switch alone decides what is written.
        /// </summary>
        private Logger SetupLogger()
        {
            // ReSharper disable once StringLiteralTypo
            const string outputTemplate =
                "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}";
            var consoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose, outputTemplate)
                .CreateLogger();

            const string errorLogTemplate = "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}";
            var errorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose, errorLogTemplate)
                .CreateLogger();

            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server) return errorLogLogger;

            return consoleLogger;
        }

        #endregion

        #region Communications Logging

        /// <summary>
        /// Applies the same 0 to 5 rule as SetLogLevel to the switch created in
        /// SetupCommunicationsLogger.
        /// </summary>
        public void SetCommunicationsLogLevel(ushort level)
        {
            if (level > (ushort)LogEventLevel.Fatal) return;

            _communicationsLoggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }

        /// <summary>
        /// Replaces the field's switch before building the loggers, so the returned logger follows
        /// the new instance. It picks the logger by platform in the same way as SetupLogger.
        /// </summary>
        private Logger SetupCommunicationsLogger()
        {
            _communicationsLoggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
            {
                MinimumLevel = LogEventLevel.Error
            };

            const string outputTemplate =
                "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}";
            var consoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_communicationsLoggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose, outputTemplate)
                .CreateLogger();

            const string errorLogTemplate = "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}";
            var errorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_communicationsLoggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose, errorLogTemplate)
                .CreateLogger();

            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server) return errorLogLogger;

            return consoleLogger;
        }

        #endregion

        #region Boilerplate - nothing to edit!

        /// <summary>
        /// Order matters here. The communications logger is built before the TCP client is created
        /// with it. The TCP client must exist before the driver, which is constructed around it.
        /// Each object's events are wired right after that object is created.
        /// </summary>
        public SimplBlackMagicDesignVideoHubDriver()
        {
            var communicationsLogger = SetupCommunicationsLogger();

            _tcpDriver = new DotNetTcpClient
            {
                ClassLogger = communicationsLogger
            };
            InitializeCommunicationEvents();

            var logger = SetupLogger();

            _videoHubDriver = new BlackMagicDesignVideoHubDriver(_tcpDriver)
            {
                ClassLogger = logger
            };
            InitializeDriverEvents();

            // The system and program handlers unregister the driver on reboot and on program stop.
            CrestronEnvironment.EthernetEventHandler += CrestronEnvironmentOnEthernetEventHandler;
            CrestronEnvironment.SystemEventHandler += CrestronEnvironmentOnSystemEventHandler;
            CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironmentOnProgramStatusEventHandler;
        }

        /// <summary>
        /// ConnectChanged carries 1 for connected and 0 otherwise. ConnectionStatusChanged carries
        /// the TCP client's status enum cast to ushort.
        /// </summary>
        public event EventHandler<SimplUShortEventArgs> ConnectChanged;
        public event EventHandler<SimplUShortEventArgs> ConnectionStatusChanged;

        /// <summary>
        /// Passes straight through to the TCP client without validation.
        /// </summary>
        public string IpAddress
        {
            get => _tcpDriver.IpAddress;
            set => _tcpDriver.IpAddress = value;
        }

        public ushort Port
        {
            get => _tcpDriver.Port;
            set => _tcpDriver.Port = value;
        }

        /// <summary>
        /// Runs before the driver is created and converts TCP client events into ushort payloads.
        /// </summary>
        private void InitializeCommunicationEvents()
        {
            _tcpDriver.ConnectionChanged += (sender, args) =>
            {
                ConnectChanged?.Invoke(this, new SimplUShortEventArgs
                {
                    Value = args.IsConnected ? (ushort)1U : (ushort)0U
                });
            };
            _tcpDriver.StatusChanged += (sender, args) =>
            {
                ConnectionStatusChanged?.Invoke(this, new SimplUShortEventArgs
                {
                    Value = (ushort)args.Status
                });
            };
        }

        #endregion
    }
}
