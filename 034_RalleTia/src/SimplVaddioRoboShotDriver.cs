/*
 * Wraps a camera driver in methods and events that take and give plain ushort and string values.
 * The constructor builds a communications adapter, relays its connect and transmit events outward,
 * hands the same adapter to the driver, and gives both one logger. Camera commands pass straight
 * to the driver. The External methods push connection state, status and received data back into
 * the adapter. One shared level switch lets SetLogLevel change logging for the driver and the
 * adapter together.
 */
namespace RalleTia
{
    using System;
    using Dorrorel_Core.Enumeration;
    using Dorrorel_Core.Interfaces.Communications;
    using AldeVan;
    using RalleTia;
    using Serilog;
    using Serilog.Core;
    using Serilog.Events;
    using Serilog.Crestron.Sinks;

    /// <summary>
    /// SimplSharp string event arguments.
    /// </summary>
    public class SimplStringEventArgs : EventArgs
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// SimplSharp ushort event arguments.
    /// </summary>
    public class SimplUShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }

    /// <summary>
    /// SimplSharp wrapper class for Vaddio RoboShot driver.
    /// </summary>
    public class SimplVaddioRoboShotDriver
    {
        /// <summary>
        /// Shared by this wrapper and the driver: the driver sends through it, and the wrapper
        /// feeds it incoming data and relays its outgoing events.
        /// </summary>
        private readonly SimplDorrorelCommunicationsAdapter _dorrorelCommunicationsAdapter;
        private readonly VaddioRoboShotDriver _vaddioRoboShotDriver;
        /// <summary>
        /// Assigned by SetupLogger during construction, so SetLogLevel always finds it set.
        /// </summary>
        private LoggingLevelSwitch _loggingLevelSwitch;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimplVaddioRoboShotDriver"/> class.
        /// </summary>
        public SimplVaddioRoboShotDriver()
        {
            _dorrorelCommunicationsAdapter = new SimplDorrorelCommunicationsAdapter();

            // The adapter reports a bool, which is turned into a ushort for listeners: true
            // becomes 1 and false becomes 0.
            _dorrorelCommunicationsAdapter.ExternalConnectChanged += (sender, connect) =>
            {
                this.ExternalConnectChanged?.Invoke(this, new SimplUShortEventArgs() { Value = connect ? (ushort)1 : (ushort)0 });
            };

            // Outgoing data from the adapter is forwarded unchanged as a string.
            _dorrorelCommunicationsAdapter.ExternalTransmitChanged += (sender, data) =>
            {
                this.ExternalTransmitChanged?.Invoke(this, new SimplStringEventArgs() { Value = data });
            };

            // The driver gets the same adapter whose events were just relayed, so its traffic
            // reaches the external events.
            _vaddioRoboShotDriver = new VaddioRoboShotDriver(_dorrorelCommunicationsAdapter);

            // One logger goes to both objects, so both obey the same level switch.
            var roboShotLogger = this.SetupLogger();
            _vaddioRoboShotDriver.ClassLogger = roboShotLogger;
            _dorrorelCommunicationsAdapter.ClassLogger = roboShotLogger;
        }

        /// <summary>
        /// Pan Camera Up.
        /// </summary>
        public void PanUp()
        {
            _vaddioRoboShotDriver.Up();
        }

        /// <summary>
        /// Pan Camera Down.
        /// </summary>
        public void PanDown()
        {
            _vaddioRoboShotDriver.Down();
        }

        /// <summary>
        /// Pan Camera Left.
        /// </summary>
        public void PanLeft()
        {
            _vaddioRoboShotDriver.Left();
        }

        /// <summary>
        /// Pan Camera Right.
        /// </summary>
        public void PanRight()
        {
            _vaddioRoboShotDriver.Right();
        }

        /// <summary>
        /// Stop Camera Pan.
        /// </summary>
        public void PanStop()
        {
            _vaddioRoboShotDriver.PanStop();
        }

        /// <summary>
        /// Zoom Camera In.
        /// </summary>
        public void ZoomIn()
        {
            _vaddioRoboShotDriver.ZoomIn();
        }

        /// <summary>
        /// Zoom Camera Out.
        /// </summary>
        public void ZoomOut()
        {
            _vaddioRoboShotDriver.ZoomOut();
        }

        /// <summary>
        /// Stop Camera Zoom.
        /// </summary>
        public void ZoomStop()
        {
            _vaddioRoboShotDriver.ZoomStop();
        }

        /// <summary>
        /// Set Camera Preset.
        /// </summary>
        /// <param name="preset">Preset Number.</param>
        public void SetPreset(ushort preset)
        {
            // A ushort is never negative, so only values above 255 are dropped without notice. For
            // example, 300 is ignored and 255 is sent as byte 255.
            if (preset < 0 || preset > 255)
            {
                return;
            }

            _vaddioRoboShotDriver.SetPreset((byte)preset);
        }

        /// <summary>
        /// Recall Camera Preset.
        /// </summary>
        /// <param name="preset">Preset Number.</param>
        public void RecallPreset(ushort preset)
        {
            // Uses the same range check as SetPreset: values above 255 are ignored, and the rest
            // narrow to a byte without loss.
            if (preset < 0 || preset > 255)
            {
                return;
            }

            _vaddioRoboShotDriver.RecallPreset((byte)preset);
        }

        /// <summary>
        /// Registers the camera.
        /// </summary>
        public void Register()
        {
            _vaddioRoboShotDriver.Register();
        }

        /// <summary>
        /// Unregisters the Camera.
        /// </summary>
        public void Unregister()
        {
            _vaddioRoboShotDriver.Unregister();
        }

        /// <summary>
        /// Raised with 1 for connect and 0 for disconnect.
        /// </summary>
        public event EventHandler<SimplUShortEventArgs> ExternalConnectChanged;

        /// <summary>
        /// Carries the data the adapter wants sent over the external link.
        /// </summary>
        public event EventHandler<SimplStringEventArgs> ExternalTransmitChanged;

        public void ExternalConnectFeedback(ushort isConnected)
        {
            // Any nonzero value counts as connected, so 2 also becomes true.
            _dorrorelCommunicationsAdapter.ExternalConnectFeedback(isConnected > 0);
        }

        public void ExternalStatus(ushort status)
        {
            // The status value is passed on unchanged.
            _dorrorelCommunicationsAdapter.ExternalStatus(status);
        }

        public void ExternalReceived(string data)
        {
            // Incoming data goes to the adapter, which owns the driver's communication path.
            _dorrorelCommunicationsAdapter.ExternalReceived(data);
        }

        public void SetLogLevel(ushort level)
        {
            // Serilog levels run from Verbose (0) to Fatal (5). A value of 6 or more is ignored,
            // and 3 selects Warning.
            if (level > (ushort)LogEventLevel.Fatal)
            {
                return;            
            }

            this._loggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }

        private Logger SetupLogger()
        {
            // The initializer overrides the constructor argument, so logging starts at Error
            // rather than Information.
            this._loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
                                        {
                                            MinimumLevel = LogEventLevel.Error
                                        };

            // The sink accepts Verbose, so the shared switch alone decides what is written.
            var classLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(this._loggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose, "Class [{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            // A second logger writes to the error log under the same switch. Both loggers are
            // built, but only one is returned.
            var classLoggerForMerc = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(this._loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose, "Class [{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            // On a server platform the error log is used instead of the console.
            return Crestron.SimplSharp.CrestronEnvironment.DevicePlatform != Crestron.SimplSharp.eDevicePlatform.Server ? classLogger : classLoggerForMerc;
        }
    }
}
