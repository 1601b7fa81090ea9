using System;
using Crestron.SimplSharp;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Destinations;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Crestron.Sinks;
using SonyDisplaySimpleIPControlDriver;

namespace TalteTix
{
    /// <summary>
    /// Wraps a TCP client and the display driver, exposing every state as ushort flags (1 or 0) or
    /// small status codes, since SIMPL+ signals carry numbers rather than booleans or enums.
    /// </summary>
    public class SimplSonyDisplaySimpleIpControlDriver
    {
        /// <summary>
        /// Both switches start at Error; the initializer overrides the constructor's Information
        /// value, so only Error and Fatal are logged until a level is set.
        /// </summary>
        private LoggingLevelSwitch _sonyDriverLoggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
            {MinimumLevel = LogEventLevel.Error};
        private LoggingLevelSwitch _communicationsLoggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
            {MinimumLevel = LogEventLevel.Error};
        public SimplSonyDisplaySimpleIpControlDriver()
        {
            // The TCP client must exist before the display driver, which takes it in its
            // constructor, and before its events are hooked.
            _tcpDriver = new Dorrorel_DotNetTcpClient.DotNetTcpClient();
            InitializeCommunicationEvents();
            _sonyDriver = new Dorrorel_SonyDisplaySimpleIPDriver.SonySimpleIpDriver(_tcpDriver);
            InitializeDriverEvents();

            // Loggers are attached after event wiring, so no log output comes from construction
            // itself.
            _sonyDriver.ClassLogger = SetupSonyDriverLogger();
            _tcpDriver.ClassLogger = SetupCommunicationsLogger();
            CrestronEnvironment.EthernetEventHandler += CrestronEnvironmentOnEthernetEventHandler;
            CrestronEnvironment.SystemEventHandler += CrestronEnvironmentOnSystemEventHandler;
            CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironmentOnProgramStatusEventHandler;
        }

        /// <summary>
        /// Catches Program Specific Status change events
        /// </summary>
        /// <param name="programeventtype"></param>
        void
            CrestronEnvironmentOnProgramStatusEventHandler(eProgramStatusEventType programeventtype)
        {
        }

        /// <summary>
        /// Catches System Specific Event types
        /// </summary>
        /// <param name="systemeventtype"></param>
        void CrestronEnvironmentOnSystemEventHandler(eSystemEventType systemeventtype)
        {
        }

        /// <summary>
        /// Catches All Ethernet Events
        /// </summary>
        void CrestronEnvironmentOnEthernetEventHandler(EthernetEventArgs etherneteventargs)
        {
            // Link up and link down are caught but take no action; reconnection is left to the TCP
            // client.
            switch (etherneteventargs.EthernetEventType)
            {
                    //Determines what the link Status is
                    case eEthernetEventType.LinkUp:

                    break;
                    case eEthernetEventType.LinkDown:

                    break;
            }
        }
       
        #region Logger Settings
        /// <summary>
        /// Always holds the console logger, even on a server platform, and is used for TCP status
        /// tracing; it is null until SetupSonyDriverLogger runs.
        /// </summary>
        private Logger _tempLogger;

        /// <summary>
        /// Sets the Logging level of the Sony driver
        /// </summary>
        /// <param name="level">
        /// 0 = Verbose (Detailed device protocol information for engineers)
        /// 1 = Debugging (Developer level notifications about program flow and methodical execution)
        /// 2 = Information (User Specific events i.e. device power off, audio input change etc.)
        /// 3 = Warning (Unexpected behavior or unreachable code)
        /// 4 = Error
        /// 5 = Fatal (System critical events i.e. device communications failure or development mistakes/errors
        /// </param>
        public void SetSonyDriverLogLevel(ushort level)
        {
            // Values above 5 are ignored and the current level kept; 0 to 5 map directly onto
            // Serilog's LogEventLevel order, e.g. 2 becomes Information.
            if (level > (ushort)LogEventLevel.Fatal)
            {
                return;
            }

            _sonyDriverLoggingLevelSwitch.MinimumLevel = (LogEventLevel) level;
        }
        private Logger SetupSonyDriverLogger()
        {
            // Replaces the field's switch, so SetSonyDriverLogLevel must act on this instance to
            // reach the logger built below.
            _sonyDriverLoggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
                {MinimumLevel = LogEventLevel.Error};
            var logger = new LoggerConfiguration().MinimumLevel.ControlledBy(_sonyDriverLoggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose,
                    "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            var loggerForProcessor = new LoggerConfiguration().MinimumLevel.ControlledBy(_sonyDriverLoggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose,
                    "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            _tempLogger = logger;
            // Server platforms get the error-log sink without timestamps; every other platform
            // logs to the console with a millisecond timestamp.
            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
            {
                return loggerForProcessor;
            }
            else
            {
                return logger;
            }
        }
        /// <summary>
        /// Sets the Logging level of the communications driver
        /// </summary>
        /// <param name="level">
        /// 0 = Verbose (Detailed device protocol information for engineers)
        /// 1 = Debugging (Developer level notifications about program flow and methodical execution)
        /// 2 = Information (User Specific events i.e. device power off, audio input change etc.)
        /// 3 = Warning (Unexpected behavior or unreachable code)
        /// 4 = Error
        /// 5 = Fatal (System critical events i.e. device communications failure or development mistakes/errors
        /// </param>
        public void SetCommunicationsLogLevel(ushort level)
        {
            // Same 0 to 5 mapping as the display driver level; anything larger is ignored.
            if (level > (ushort)LogEventLevel.Fatal)
            {
                return;
            }

            _communicationsLoggingLevelSwitch.MinimumLevel = (LogEventLevel) level;
        }
        private Logger SetupCommunicationsLogger()
        {
            // Replaces the switch so later level changes reach the communications logger.
            _communicationsLoggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
                {MinimumLevel = LogEventLevel.Error};
            var logger = new LoggerConfiguration().MinimumLevel.ControlledBy(_communicationsLoggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose,
                    "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            var loggerForProcessor = new LoggerConfiguration().MinimumLevel.ControlledBy(_communicationsLoggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose,
                    "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            
            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
            {
                return loggerForProcessor;
            }
            else
            {
                return logger;
            }
        }
        #endregion
        #region DEVICE_SPECIFIC CODE
        
        private readonly Dorrorel_DotNetTcpClient.DotNetTcpClient _tcpDriver;
        private readonly Dorrorel_SonyDisplaySimpleIPDriver.SonySimpleIpDriver _sonyDriver;
        /// <summary>
        /// Set only by the TCP status handler; decides whether PowerOn and PowerOff report a
        /// transition state at once.
        /// </summary>
        bool _isConnected = false;
        #region Simpl+ Communications

        /// <summary>
        /// Occurs when Driver TCP connection status changes. Returns 1 if connected, otherwise 0
        /// </summary>
        public event EventHandler<SimplUShortEventArgs> ConnectChanged;
        /// <summary>
        /// Occurs when Driver TCP connection status changes. Returns a ushort status code
        /// </summary>
        public event EventHandler<SimplUShortEventArgs> ConnectionStatusChanged;

        /// <summary>
        /// Gets or sets the IP address for the driver.
        /// </summary>
        public string IpAddress
        {
            get { return _tcpDriver.IpAddress; }
            set { _tcpDriver.IpAddress = value; }
        }

        /// <summary>
        /// Gets or sets the IP port for the driver.
        /// </summary>
        public ushort Port
        {
            get { return _tcpDriver.Port; }
            set { _tcpDriver.Port = value; }
        }

        private void InitializeCommunicationEvents()
        {
            _tcpDriver.ConnectionChanged += (sender, args) =>
            {
                // Reports 1 when connected and 0 otherwise.
                ConnectChanged?.Invoke(this, new SimplUShortEventArgs {Value = args.IsConnected ? (ushort)1 : (ushort)0});
            };
            _tcpDriver.StatusChanged += (sender, args) =>
            {
                // Relies on _tempLogger being set in the constructor before the link is started.
                _tempLogger.Debug("--------TCP Status Changed: {Status}", args.Status);
                // 99 is sent when no case assigns a code, as for InvalidAddress, NullAddress and
                // ConnectionFailed.
                ushort simplValue = 99;
                // Cleared on every status change and set again only for the connected states
                // below.
                _isConnected = false;
                switch (args.Status)
                {
                    // Codes sent: 0 listening, 1 connecting, 2 connected, 3 not connected or
                    // disconnected, 4 to 8 specific socket errors.
                    case StatusCodes.Connected:
                        simplValue = 2;
                        _isConnected = true;
                        break;
                    case StatusCodes.ClientConnected:
                        simplValue = 2;
                        _isConnected = true;
                        break;
                    // ClientConnecting counts as connected here, with code 2.
                    case StatusCodes.ClientConnecting:
                        simplValue = 2;
                        _isConnected = true;
                        break;
                    case StatusCodes.Connecting:
                        simplValue = 1;
                        break;
                    case StatusCodes.ListeningOnPort:
                        simplValue = 0;
                        break;
                    case StatusCodes.MaxClientConnect:
                        simplValue = 4;
                        break;
                    case StatusCodes.AddressInUse:
                        simplValue = 5;
                        break;
                    case StatusCodes.NoSocketsAvailable:
                        simplValue = 6;
                        break;
                    case StatusCodes.LinkRejected:
                        simplValue = 7;
                        break;
                    case StatusCodes.AddressDoesntExist:
                        simplValue = 8;
                        break;
                    case StatusCodes.NotConnected:
                        simplValue = 3;
                        break;
                    case StatusCodes.InvalidAddress:
                    case StatusCodes.NullAddress:
                    case StatusCodes.ConnectionFailed:
                        break;
                    case StatusCodes.ClientDisconnected:
                        simplValue = 3;
                        break;
                    default:
                        // A status code not listed here throws inside the event handler and no
                        // status event is raised.
                        throw new ArgumentOutOfRangeException();
                }
                ConnectionStatusChanged?.Invoke(this, new SimplUShortEventArgs {Value = simplValue});
            };
        }
        #endregion

        #region Simpl+ Driver Events

        /// <summary>
        /// Occurs when mute or volume status changes. Returns a SimplAudioEventArgs object filled with the state. See AudioIsMuted and AudioLevel properties.
        /// </summary>
        public event EventHandler<SimplAudioEventArgs> AudioChanged;
        /// <summary>
        /// Occurs when selected input changes to Hdmi 1 or Hdmi 2. Returns a SimplInputEventArgs object filled with the state.
        /// </summary>
        public event EventHandler<SimplInputEventArgs> InputChanged;
        /// <summary>
        /// Occurs when the power status changes. Returns a SimplPowerEventArgs object filled with the state.
        /// </summary>
        public event EventHandler<SimplPowerEventArgs> PowerChanged;
        /// <summary>
        /// Occurs when mute status changes. Returns a SimplVideoEventArgs object filled with the state. See VideoIsMuted
        /// </summary>
        public event EventHandler<SimplVideoEventArgs> VideoChanged;

        /// <summary>
        /// Send power on to the driver.
        /// </summary>
        public void PowerOn()
        {
            // When connected, a powering-on state is reported right away, before the display
            // confirms it; when disconnected the command is still sent but nothing is reported.
            if (_isConnected)
            {
                PowerChanged?.Invoke(this, new SimplPowerEventArgs{IsOn = 0, IsOff = 0, IsPoweringOff = 0, IsPoweringOn = 1});
            }
            _sonyDriver.PowerOn();
        }

        /// <summary>
        /// Send power off to the driver.
        /// </summary>
        public void PowerOff()
        {
            // Reports powering-off ahead of the display's confirmation, only while connected.
            if (_isConnected)
            {
                PowerChanged?.Invoke(this, new SimplPowerEventArgs{IsOn = 0, IsOff = 0, IsPoweringOff = 1, IsPoweringOn = 0});
            }
            _sonyDriver.PowerOff();
        }

        public void SetAudioLevel(ushort level)
        {
            // The level is passed on without range checking.
            _sonyDriver.SetAudioLevel(level);
        }

        public void MuteAudio()
        {
            _sonyDriver.SetAudioMute(true);
        }
        public void UnmuteAudio()
        {
            _sonyDriver.SetAudioMute(false);
        }
        public void MuteToggle()
        {
            // Toggles from the driver's last known state, so it may be stale before the first
            // status reply.
            _sonyDriver.SetAudioMute(!_sonyDriver.AudioIsMuted);
        }

        public void MuteVideo()
        {
            _sonyDriver.SetVideoMute(true);
        }
        public void UnmuteVideo()
        {
            _sonyDriver.SetVideoMute(false);
        }
        public void MuteVideoToggle()
        {
            // Toggles from the driver's last known picture-mute state.
            _sonyDriver.SetVideoMute(!_sonyDriver.VideoIsMuted);
        }

        /// <summary>
        /// Set input to Hdmi 1
        /// </summary>
        public void SetInputHdmi1()
        {
            _sonyDriver.SetInput(DestinationInputs.Hdmi1);
        }

        /// <summary>
        /// Set input to Hdmi 2
        /// </summary>
        public void SetInputHdmi2()
        {
            _sonyDriver.SetInput(DestinationInputs.Hdmi2);
        }

        /// <summary>
        /// Begin communication with Sony
        /// </summary>
        public void Register()
        {
            _sonyDriver.Register();
        }

        /// <summary>
        /// End communication with Sony
        /// </summary>
        public void Unregister()
        {
            _sonyDriver.Unregister();
        }

        private void InitializeDriverEvents()
        {
            _sonyDriver.DestinationAudioFunctionsChanged += (sender, audio) =>
            {
                AudioChanged?.Invoke(this,
                    new SimplAudioEventArgs
                    {
                        AudioIsMuted = audio.AudioIsMuted ? (ushort)1 : (ushort)0, AudioLevel = (ushort)audio.AudioLevel
                    });

            };
            _sonyDriver.DestinationInputStateChanged += (sender, input) =>
            {
                // Inputs other than HDMI 1 and HDMI 2 raise no event, so the last reported input
                // stays on the SIMPL+ side.
                if (input.ActiveInput == DestinationInputs.Hdmi1 || input.ActiveInput == DestinationInputs.Hdmi2)
                {
                    InputChanged?.Invoke(this,
                        new SimplInputEventArgs
                        {
                            OnHdmi1 = (input.ActiveInput == DestinationInputs.Hdmi1 ? (ushort)1 : (ushort)0),
                            OnHdmi2 = (input.ActiveInput == DestinationInputs.Hdmi2 ? (ushort)1 : (ushort)0)
                        });
                }
            };
            _sonyDriver.DestinationStateChanged += (sender, power) =>
            {
                // Exactly one flag is 1 for the four known states; any other state reports all
                // four as 0.
                PowerChanged?.Invoke(this,
                    new SimplPowerEventArgs
                    {
                        IsOn = (power.PowerState == Dorrorel_Core.Interfaces.Destinations.DestinationPowerState.PoweredOn ? (ushort)1 : (ushort)0),
                        IsOff = (power.PowerState == Dorrorel_Core.Interfaces.Destinations.DestinationPowerState.PoweredOff ? (ushort)1 : (ushort)0),
                        IsPoweringOff = (power.PowerState == Dorrorel_Core.Interfaces.Destinations.DestinationPowerState.PoweringOff ? (ushort)1 : (ushort)0),
                        IsPoweringOn = (power.PowerState == Dorrorel_Core.Interfaces.Destinations.DestinationPowerState.PoweringOn ? (ushort)1 : (ushort)0)
                    });
            };
            _sonyDriver.DestinationVideoFunctionsChanged += (sender, video) =>
            {
                VideoChanged?.Invoke(this,
                    new SimplVideoEventArgs
                    {
                        VideoIsMuted = video.VideoIsMuted ? (ushort)1 : (ushort)0
                    });
            };
        }
        #endregion
        #endregion
    }
}

namespace SonyDisplaySimpleIPControlDriver
{
    /// <summary>
    /// Flags are ushort 1 or 0 so SIMPL+ can read them as digital values.
    /// </summary>
    public class SimplAudioEventArgs : EventArgs
    {
        public ushort AudioIsMuted { get; set; }
        public ushort AudioLevel { get; set; }
    }
    public class SimplInputEventArgs : EventArgs
    {
        public ushort OnHdmi1 { get; set; }
        public ushort OnHdmi2 { get; set; }
    }
    public class SimplPowerEventArgs : EventArgs
    {
        public ushort IsOff { get; set; }
        public ushort IsOn { get; set; }
        public ushort IsPoweringOff { get; set; }
        public ushort IsPoweringOn { get; set; }
    }
    public class SimplUShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }
    public class SimplVideoEventArgs : EventArgs
    {
        public ushort VideoIsMuted { get; set; }
    }
    /// <summary>
    /// Defaults to an empty string rather than null.
    /// </summary>
    public class SimplStringEventArgs : EventArgs
    {
        public string Value { get; set; } = "";
    }

}
