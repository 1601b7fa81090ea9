/*
 * Wraps a Panasonic AW series camera driver behind an API of ushort and string values and flat,
 * parameterless commands, for use from a Crestron program. Commands and the PanTiltSpeed,
 * ZoomSpeed and IpAddress properties pass through to one shared driver instance, with preset
 * numbers shifted by one on the way in. Driver events come back out through CameraStateChanged,
 * ConnectionStatusChanged and ErrorReceived, with enums turned into text or numeric codes and
 * booleans into 1 or 0. One logging level switch, created before the constructor body runs,
 * governs whichever log sink is chosen, and SetLogLevel changes it at run time. The driver is
 * unregistered when the program stops or the processor reboots.
 */
using System;
using System.Net;
using Crestron.SimplSharp;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_PanasonicAwSeriesCameraDriver;
using Dorrorel_PanasonicAwSeriesCameraDriver.EventArgs;
using Serilog;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Events;

// ReSharper disable once CheckNamespace
namespace SolvaTia
{
    /// <summary>
    /// Holds the only reference to the underlying driver, so every command and event for the camera
    /// goes through one instance of this class.
    /// </summary>
    public class SimplPanasonicAwSeriesCameraDriver
    {
        private readonly PanasonicAwSeriesDriver _panasonicCameraDriver;
        private readonly ILogger _logger;

        /// <summary>
        /// Field initializers run before the constructor body, so this switch exists when
        /// SetupLogger reads it; the initializer sets the level to Error, replacing the Information
        /// passed in, so only Error and Fatal events are written until SetLogLevel is called.
        /// </summary>
        private readonly LoggingLevelSwitch _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
        {
            MinimumLevel = LogEventLevel.Error
        };

        public SimplPanasonicAwSeriesCameraDriver()
        {
            // The driver gets the same context-tagged logger, so its messages appear under this
            // class's SourceContext.
            var log = SetupLogger();
            _logger = log.ForContext<SimplPanasonicAwSeriesCameraDriver>();
            _panasonicCameraDriver = new PanasonicAwSeriesDriver
            {
                ClassLogger = _logger
            };

            // Driver events are hooked before any command can be sent, so state changes that
            // follow the first Register call are forwarded.
            InitializeDriverEvents();

            // Subscribing to the platform's program-stopping and rebooting notifications lets the
            // driver be unregistered without the calling program doing it.
            CrestronEnvironment.EthernetEventHandler += CrestronEnvironmentOnEthernetEventHandler;
            CrestronEnvironment.SystemEventHandler += CrestronEnvironmentOnSystemEventHandler;
            CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironmentOnProgramStatusEventHandler;
        }

        /// <summary>
        /// Only the Stopping status matters; any other program status falls through the switch and
        /// does nothing.
        /// </summary>
        private void CrestronEnvironmentOnProgramStatusEventHandler(eProgramStatusEventType programeventtype)
        {
            switch (programeventtype)
            {
                case eProgramStatusEventType.Stopping:
                    _panasonicCameraDriver.Unregister();
                    break;
            }
        }

        /// <summary>
        /// Method to handle events before S+ program is stopped
        /// </summary>
        /// <param name="systemeventtype">System Event Type</param>
        private void CrestronEnvironmentOnSystemEventHandler(eSystemEventType systemeventtype)
        {
            switch (systemeventtype)
            {
                // A reboot releases the driver the same way as a program stop, through Unregister.
                case eSystemEventType.Rebooting:
                    _panasonicCameraDriver.Unregister();
                    break;
            }
        }

        /// <summary>
        /// Method to handle Ethernet events
        /// </summary>
        /// <param name="etherneteventargs">Ethernet Event Argument</param>
        private void CrestronEnvironmentOnEthernetEventHandler(EthernetEventArgs etherneteventargs)
        {
            switch (etherneteventargs.EthernetEventType)
            {
                case (eEthernetEventType.LinkDown):
                    break;
                case (eEthernetEventType.LinkUp):
                    break;
            }
        }

        /// <summary>
        /// Casts the raw number to LogLevels and sets the shared switch, which takes effect at once
        /// for the logger built in SetupLogger; a number that matches none of the cases leaves the
        /// current level unchanged.
        /// </summary>
        public void SetLogLevel(ushort level)
        {
            switch ((LogLevels) level)
            {
                case LogLevels.Verbose:
                    _loggingLevelSwitch.MinimumLevel = LogEventLevel.Verbose;
                    break;
                case LogLevels.Debug:
                    _loggingLevelSwitch.MinimumLevel = LogEventLevel.Debug;
                    break;
                case LogLevels.Information:
                    _loggingLevelSwitch.MinimumLevel = LogEventLevel.Information;
                    break;
                case LogLevels.Warning:
                    _loggingLevelSwitch.MinimumLevel = LogEventLevel.Warning;
                    break;
                case LogLevels.Error:
                    _loggingLevelSwitch.MinimumLevel = LogEventLevel.Error;
                    break;
                case LogLevels.Fatal:
                    _loggingLevelSwitch.MinimumLevel = LogEventLevel.Fatal;
                    break;
            }
        }

        /// <summary>
        /// Sets and Returns Logger Type depending on Device Platform
        /// </summary>
        /// <returns></returns>
        private Logger SetupLogger()
        {
            // Both loggers are built on every call but only one is returned; they share
            // _loggingLevelSwitch, so SetLogLevel controls whichever is kept.
            var consoleLogger = new LoggerConfiguration().MinimumLevel.ControlledBy(_loggingLevelSwitch).WriteTo
                .CrestronConsole(outputTemplate: "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}").CreateLogger();
            var errorLogger = new LoggerConfiguration().MinimumLevel.ControlledBy(_loggingLevelSwitch).WriteTo
                .CrestronErrorLog(outputTemplate: "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}").CreateLogger();

            // On the Server platform output goes to the error log sink, whose template has no
            // timestamp; on every other platform it goes to the console.
            return CrestronEnvironment.DevicePlatform == eDevicePlatform.Server ? errorLogger : consoleLogger;
        }

        /// <summary>
        /// Raised from the driver handlers wired in InitializeDriverEvents; the sender passed is
        /// this wrapper, not the driver.
        /// </summary>
        public event EventHandler<SimplCameraStateEventArgs>? CameraStateChanged;
        public event EventHandler<SimplUShortEventArgs>? ConnectionStatusChanged;
        public event EventHandler<SimplStringEventArgs>? ErrorReceived;
        public ushort PanTiltSpeed
        {
            get => _panasonicCameraDriver.PanTiltSpeed;
            set => _panasonicCameraDriver.PanTiltSpeed = value;
        }

        public ushort ZoomSpeed
        {
            get => _panasonicCameraDriver.ZoomSpeed;
            set => _panasonicCameraDriver.ZoomSpeed = value;
        }

        public void Register()
        {
            _panasonicCameraDriver.Register();
        }

        public void Unregister() => _panasonicCameraDriver.Unregister();

        public void PowerOn()
        {
            _panasonicCameraDriver.PowerOn();
        }

        public void PowerOff()
        {
            _panasonicCameraDriver.PowerOff();
        }

        public void SetPreset(ushort preset)
        {
            // Incoming presets are zero-based: 0 becomes 1 and 9 becomes 10, while 10 becomes 11
            // and is dropped without any call to the driver.
            preset++;
            if (preset is >= 1 and <= 10)
                _panasonicCameraDriver.SetPreset((byte)preset);
        }

        public void ClearPreset(ushort preset)
        {
            // Same zero-based shift and 1 to 10 check as SetPreset, so input 2 clears preset 3.
            preset++;
            if (preset is >= 1 and <= 10)
                _panasonicCameraDriver.ClearPreset((byte)preset);
        }

        public void RecallPreset(ushort preset)
        {
            // Same shift and range check as SetPreset, so input 3 recalls preset 4.
            preset++;
            if (preset is >= 1 and <= 10)
                _panasonicCameraDriver.RecallPreset((byte)preset);
        }

        public void Up() => _panasonicCameraDriver.Up();

        public void Down() => _panasonicCameraDriver.Down();

        public void Left() => _panasonicCameraDriver.Left();

        public void Right() => _panasonicCameraDriver.Right();

        public void PanStop() => _panasonicCameraDriver.PanStop();

        public void ZoomIn() => _panasonicCameraDriver.ZoomIn();

        public void ZoomOut() => _panasonicCameraDriver.ZoomOut();

        public void ZoomStop() => _panasonicCameraDriver.ZoomStop();

        public void AutoTrackingAutoStartOn() => _panasonicCameraDriver.AutoTrackingAutoStartOn();

        public void AutoTrackingAutoStartOff() => _panasonicCameraDriver.AutoTrackingAutoStartOff();

        public void AutoTrackingOn() => _panasonicCameraDriver.AutoTrackingOn();

        public void AutoTrackingOff() => _panasonicCameraDriver.AutoTrackingOff();

        public void AutoTrackingStart() => _panasonicCameraDriver.AutoTrackingStart();

        public void AutoTrackingStop() => _panasonicCameraDriver.AutoTrackingStop();

        /// <summary>
        /// Each angle setter passes one fixed AutoTrackingAngleState, so the caller picks the angle
        /// by which method it calls.
        /// </summary>
        public void SetAutoTrackingAngleOff() => 
            _panasonicCameraDriver.SetAutoTrackingAngle(AutoTrackingAngleState.Off);

        public void SetAutoTrackingAngleFullBody() => 
            _panasonicCameraDriver.SetAutoTrackingAngle(AutoTrackingAngleState.FullBody);

        public void SetAutoTrackingAngleUpperBody() => 
            _panasonicCameraDriver.SetAutoTrackingAngle(AutoTrackingAngleState.UpperBody);

        public string IpAddress
        {
            // Reads back the driver's value, not the last string given to the setter.
            get => _panasonicCameraDriver.IpAddress;
            set
            {
                _logger.Debug("Setting IP Address to {IpAddress}", value);
                // A literal address is stored in its normalized text form, e.g. 0:0:0:0:0:0:0:1 is
                // stored as ::1.
                if (IPAddress.TryParse(value, out var address))
                    _panasonicCameraDriver.IpAddress = address.ToString();
                else
                {
                    // Any string that is not an address literal is treated as a hostname and
                    // handed to the driver to resolve; the driver's IpAddress is not assigned
                    // here.
                    _panasonicCameraDriver.ResolveHostname(value);
                }
            }
        }

        public void FocusNear() => _panasonicCameraDriver.FocusNear();

        public void FocusFar() => _panasonicCameraDriver.FocusFar();

        public void FocusAuto() => _panasonicCameraDriver.FocusAuto();

        public void FocusManual() => _panasonicCameraDriver.FocusManual();

        private void InitializeDriverEvents()
        {
            // Translates each driver state snapshot into text and ushort fields for the caller.
            _panasonicCameraDriver.CameraStateChanged += (sender, state) =>
            {
                // Enum values outside the listed cases become an empty string rather than
                // throwing.
                var autoTrackingAngle = state.AutoTrackingAngle switch
                {
                    AutoTrackingAngleState.Off => "Off",
                    AutoTrackingAngleState.FullBody => "Full Body",
                    AutoTrackingAngleState.UpperBody => "Upper Body",
                    _ => ""
                };
                var autoTrackingStatus = state.AutoTrackingStatus switch
                {
                    AutoTrackingStatus.Lost => "Lost",
                    AutoTrackingStatus.NotTracking => "Not Tracking",
                    AutoTrackingStatus.Tracking => "Tracking",
                    _ => ""
                };
                // LastPreset is reported as the driver's value plus one, and booleans are sent as
                // 1 or 0 because the event args use ushort fields.
                CameraStateChanged?.Invoke(this, new SimplCameraStateEventArgs
                {
                    LastPreset = (ushort) (state.LastPreset + 1),
                    AutoTrackingAngle = autoTrackingAngle,
                    AutoTrackingStatus = autoTrackingStatus,
                    IsAutoTrackingAutoStartOn = (ushort) (state.IsAutoTrackingAutoStartOn ? 1 : 0),
                    IsAutoTrackingOn = (ushort) (state.IsAutoTrackingOn ? 1 : 0),
                    IsPoweredOn = (ushort) (state.IsPoweredOn ? 1 : 0),
                    Title = state.Title,
                    IsAutoFocusOn = (ushort) (state.IsAutoFocusOn ? 1 : 0)
                });
            };

            _panasonicCameraDriver.StatusChanged += (sender, args) =>
            {
                // 99 stays for LogonFail, Disconnected and None, which have no number of their
                // own.
                ushort status = 99;
                switch (args.Status)
                {
                    case StatusCodes.Unknown:
                        status = 0;
                        break;
                    case StatusCodes.Busy:
                        status = 1;
                        break;
                    // Three distinct failures collapse to 2, so the caller cannot tell them apart
                    // from this value.
                    case StatusCodes.Error:
                    case StatusCodes.ConnectionError:
                    case StatusCodes.PasswordError:
                        status = 2;
                        break;
                    case StatusCodes.Online:
                        status = 3;
                        break;
                    case StatusCodes.LogonSuccessful:
                        status = 4;
                        break;
                    case StatusCodes.Connected:
                        status = 5;
                        break;
                    case StatusCodes.PollRequest:
                        status = 6;
                        break;
                    case StatusCodes.RequestLogon:
                        status = 7;
                        break;
                    case StatusCodes.RequestConnect:
                        status = 8;
                        break;
                    // Reset reports 3, the same code as Online.
                    case StatusCodes.Reset:
                        status = 3;
                        break;
                    case StatusCodes.LogonFail:
                    case StatusCodes.Disconnected:
                    case StatusCodes.None:
                        break;
                    // Any status value not listed throws inside the event handler, so
                    // ConnectionStatusChanged is not raised for it.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                ConnectionStatusChanged?.Invoke(this, new SimplUShortEventArgs
                {
                    Value = status
                });
            };
            // Forwards only the message text of each driver error, with this wrapper as sender.
            _panasonicCameraDriver.ErrorReceived += (sender, args) =>
            {
                ErrorReceived?.Invoke(this, new SimplStringEventArgs
                {
                    Value = args.Message
                });
            };
        }
    }

    /// <summary>
    /// State snapshot in the form the caller consumes: flags as 0 or 1, enums as display strings,
    /// and LastPreset shifted by one.
    /// </summary>
    public class SimplCameraStateEventArgs : System.EventArgs
    {
        public ushort LastPreset { get; set; }
        public string AutoTrackingAngle { get; set; } = "";

        public string AutoTrackingStatus { get; set; } = "";
        public ushort IsAutoTrackingAutoStartOn { get; set; }
        public ushort IsAutoTrackingOn { get; set; }
        public ushort IsPoweredOn { get; set; }
        public string Title { get; set; } = "";
        public ushort IsAutoFocusOn { get; set; }
    }

    /// <summary>
    /// String properties default to empty, so a handler reads "" rather than null when Value was
    /// never set.
    /// </summary>
    public class SimplStringEventArgs : System.EventArgs
    {
        public string Value { get; set; } = "";
    }

    public class SimplUShortEventArgs : System.EventArgs
    {
        public ushort Value { get; set; }
    }
}
