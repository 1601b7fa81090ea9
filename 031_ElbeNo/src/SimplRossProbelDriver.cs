/*
 * Adapts a RossProbelDriver to ushort and string members: calls and settings go straight to the
 * driver, while connection state, status and received text are fed back through the External
 * methods into the SimplDorrorelCommunicationsAdapter the driver is built on. Adapter and driver
 * events are re-raised with this object as sender and their values copied into local args. One
 * Serilog logger, gated by a level switch that SetLogLevel adjusts, is shared by both.
 */
using System;
using Crestron.SimplSharp;
using Dorrorel_RossProbelDriver;
using AldeVan;
using Serilog;
using Serilog.Core;
using Serilog.Crestron.Sinks;
using Serilog.Events;

namespace ElbeNo
{
    public class SimplRossProbelDriver
    {
        /// <summary>
        /// Shared transport: the driver is built on it, and the External methods and events below
        /// pass through it.
        /// </summary>
        private readonly SimplDorrorelCommunicationsAdapter _dorrorelCommunicationsAdapter;

        private readonly RossProbelDriver _rossProbelDriver;

        /// <summary>
        /// Created in SetupLogger during construction; the returned logger reads it live, so later
        /// SetLogLevel calls take effect at once.
        /// </summary>
        private LoggingLevelSwitch _loggingLevelSwitch;

        public SimplRossProbelDriver()
        {
            _dorrorelCommunicationsAdapter = new SimplDorrorelCommunicationsAdapter();
            // The adapter reports connection as a bool; it becomes 1 or 0 for the ushort event.
            _dorrorelCommunicationsAdapter.ExternalConnectChanged += (sender, connect) => ExternalConnectChanged?.Invoke(this, new UShortEventArgs { Value = connect ? (ushort) 1 : (ushort) 0 });
            _dorrorelCommunicationsAdapter.ExternalTransmitChanged += (sender, data) => ExternalTransmitChanged?.Invoke(this, new StringEventArgs {Value = data});
            _rossProbelDriver = new RossProbelDriver(_dorrorelCommunicationsAdapter);
            // Driver values are copied into a new args object, and this wrapper becomes the
            // sender.
            _rossProbelDriver.DestinationChanged += (sender, destination) => DestinationChanged?.Invoke(this, new DestinationUpdatedEventArgs { Id = destination.Id, CurrentSource = destination.CurrentSource, Name = destination.Name });
            _rossProbelDriver.SourceChanged += (sender, source) => SourceChanged?.Invoke(this, new SourceUpdatedEventArgs { Name = source.Name, Id = source.Id });

            // Setup the logger.
            var logger = SetupLogger();
            // The same logger instance goes to driver and adapter, so one SetLogLevel call affects
            // both.
            _rossProbelDriver.ClassLogger = logger;
            _dorrorelCommunicationsAdapter.ClassLogger = logger;

        }


        public event EventHandler<DestinationUpdatedEventArgs> DestinationChanged;


        public event EventHandler<SourceUpdatedEventArgs> SourceChanged;


        public void Route(ushort source, ushort destination)
        {
            _rossProbelDriver.Route(source, destination);
        }

        public void Register()
        {
            _rossProbelDriver.Register();
        }

        public void Unregister()
        {
            _rossProbelDriver.Unregister();
        }


        /// <summary>
        /// Get the current level.
        /// </summary>
        public ushort Level
        {
            // Each setting is a pass-through with no local copy, so a read always returns the
            // driver's current value.
            get => _rossProbelDriver.Level;
            set => _rossProbelDriver.Level = value;
        }

        /// <summary>
        /// Get the blanking source.
        /// </summary>
        public ushort BlankingSource
        {
            get => _rossProbelDriver.BlankingSource;
            set => _rossProbelDriver.BlankingSource = value;
        }

        /// <summary>
        /// Get the maximum destinations. 
        /// </summary>
        public ushort MaximumDestinations
        {
            get => _rossProbelDriver.MaximumDestinations;
            set => _rossProbelDriver.MaximumDestinations = value;
        }

        /// <summary>
        /// Get the maximum sources. 
        /// </summary>
        public ushort MaximumSources
        {
            get => _rossProbelDriver.MaximumSources;
            set => _rossProbelDriver.MaximumSources = value;
        }

        public ushort WaitBetweenMessages
        {
            get => _rossProbelDriver.WaitBetweenMessages;
            set => _rossProbelDriver.WaitBetweenMessages = value;
        }

        public event EventHandler<UShortEventArgs> ExternalConnectChanged;
        public event EventHandler<StringEventArgs> ExternalTransmitChanged;

        public void ExternalConnectFeedback(ushort isConnected)
        {
            // Any nonzero value counts as connected: 2 becomes true, 0 becomes false.
            _dorrorelCommunicationsAdapter.ExternalConnectFeedback(isConnected > 0);
        }

        public void ExternalStatus(ushort status)
        {
            _dorrorelCommunicationsAdapter.ExternalStatus(status);
        }

        public void ExternalReceived(string data)
        {
            _dorrorelCommunicationsAdapter.ExternalReceived(data);
        }

        public void SetLogLevel(ushort level)
        {
            // Serilog levels run from Verbose 0 to Fatal 5; for example 3 sets Warning, while 6 or
            // more is ignored and the level stays as it was.
            if (level > (ushort)LogEventLevel.Fatal)
            {
                return;
            }

            _loggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }

        private Logger SetupLogger()
        {
            // The initializer overrides the constructor argument, so logging starts at Error, not
            // Information.
            _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information) { MinimumLevel = LogEventLevel.Error };

            var consoleLogger = new LoggerConfiguration().MinimumLevel.ControlledBy(_loggingLevelSwitch).WriteTo.CrestronConsole(outputTemplate: "Class [{SourceContext} - {Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}").CreateLogger();
            var errorLogLogger = new LoggerConfiguration().MinimumLevel.ControlledBy(_loggingLevelSwitch).WriteTo.CrestronErrorLog(outputTemplate: "Class [{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}").CreateLogger();

            // Both loggers are built but only one is returned: the console logger unless running
            // on a Server platform, where the error log logger is used.
            if (CrestronEnvironment.DevicePlatform != eDevicePlatform.Server)
            {
                return consoleLogger;
            }

            return errorLogLogger;
        }
    }
}
