/*
 * Wraps a RossTalkDriver so a SIMPL program can use it, and sends the driver's traffic through a
 * SimplDorrorelCommunicationsAdapter so that SIMPL carries the actual connection. Commands and
 * settings pass straight to the driver. The adapter's connect requests and outgoing data are
 * raised as ushort and string events for SIMPL, and SIMPL returns connection state, status and
 * received text through the External methods. Driver and adapter share one Serilog logger, whose
 * minimum level sits behind a switch that SetLogLevel changes at run time.
 */
using System;

using ZalraTra;
using AldeVan;
using Dorrorel_Core.Interfaces.Communications;

using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Crestron;

namespace DaldaRix
{
    public class SimplRossTalkDriver
    {
        private readonly SimplDorrorelCommunicationsAdapter _dorrorelCommunicationsAdapter;

        private readonly RossTalkDriver _rossTalkDriver;

        private LoggingLevelSwitch _loggingLevelSwitch;

        #region Constructor 
        public SimplRossTalkDriver()
        {
            _dorrorelCommunicationsAdapter = new SimplDorrorelCommunicationsAdapter();

            // Converts the adapter's bool to 1 or 0, since SIMPL signals are ushort, and raises
            // the event with this wrapper as sender in place of the adapter.
            _dorrorelCommunicationsAdapter.ExternalConnectChanged += (sender, connect) =>
            {
                ExternalConnectChanged?.Invoke(
                    this,
                    new UShortEventArgs { Value = connect ? (ushort) 1 : (ushort) 0 });
            };

            _dorrorelCommunicationsAdapter.ExternalTransmitChanged += (sender, data) =>
            {
                ExternalTransmitChanged?.Invoke(this, new StringEventArgs {Value = data});
            };

            // The adapter must exist before the driver, because the driver takes it in its
            // constructor.
            _rossTalkDriver = new RossTalkDriver(_dorrorelCommunicationsAdapter);
            
            // SetupLogger also assigns _loggingLevelSwitch, which SetLogLevel later adjusts.
            var logger = SetupLogger();

            _rossTalkDriver.ClassLogger = logger;
            _dorrorelCommunicationsAdapter.ClassLogger = logger;
        }
        #endregion

        public void Route(ushort source, ushort destination) {
            _rossTalkDriver.Route(source, destination);
        }

        public string Level {
            get { return _rossTalkDriver.Level; }
            set { _rossTalkDriver.Level = value; }
        }

        public ushort BlankingSource {
            get { return _rossTalkDriver.BlankingSource; }
            set { _rossTalkDriver.BlankingSource = value; }
        }


        public ushort PanelId
        {
            get { return _rossTalkDriver.PanelId; }
            set { _rossTalkDriver.PanelId = value; }
        }

        public ushort MaximumDestinations
        {
            get { return _rossTalkDriver.MaximumDestinations; }
            set { _rossTalkDriver.MaximumDestinations = value; }
        }

        public ushort MaximumSources
        {
            get { return _rossTalkDriver.MaximumSources; }
            set { _rossTalkDriver.MaximumSources = value; }
        }

        public ushort WaitBetweenMessages
        {
            get { return _rossTalkDriver.WaitBetweenMessages; }
            set { _rossTalkDriver.WaitBetweenMessages = value; }
        }

        #region Events
        public event EventHandler<UShortEventArgs> ExternalConnectChanged;
        public event EventHandler<StringEventArgs> ExternalTransmitChanged;
        #endregion

        #region External commands (from SIMPL)
        public void ExternalConnectFeedback(ushort isConnected)
        {
            // Any nonzero value counts as connected, so 2 gives true just as 1 does.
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
        #endregion


        #region Logging

        public void SetLogLevel(ushort level)
        {
            // Values 0 through 5 map to Verbose through Fatal, so 3 gives Warning. Anything above
            // 5 is ignored and the current level stays.
            if (level > (ushort)LogEventLevel.Fatal)
                return;

            _loggingLevelSwitch.MinimumLevel = (LogEventLevel) level;
        }

        private Logger SetupLogger()
        {
            // The initializer overrides the constructor argument, so logging starts at Error and
            // not at Information.
            _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information) { MinimumLevel = LogEventLevel.Error};

            var consoleLogger = new LoggerConfiguration().MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronConsole(outputTemplate: "Class [{SourceContext} - {Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            var errorLogLogger = new LoggerConfiguration().MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(outputTemplate: "Class [{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            // Both loggers are built, but only one is returned. On the Server platform output goes
            // to the Crestron error log, and elsewhere it goes to the console. Either way, the
            // returned logger follows the same switch.
            return Crestron.SimplSharp.CrestronEnvironment.DevicePlatform == Crestron.SimplSharp.eDevicePlatform.Server ? errorLogLogger : consoleLogger;
        }
        #endregion
    }

    #region Event Arguments
    /// <summary>
    /// Carries text to SIMPL, such as the outgoing data raised by ExternalTransmitChanged.
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Carries a SIMPL-sized number, such as the 1 or 0 raised by ExternalConnectChanged.
    /// </summary>
    public class UShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }
    #endregion

}
