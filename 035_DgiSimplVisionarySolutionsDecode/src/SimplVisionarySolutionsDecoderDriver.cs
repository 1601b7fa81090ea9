/*
 * Wraps VisionarySolutionsDecoderDriver for a SIMPL-style caller that only exchanges ushort and
 * string values. The constructor builds a communications adapter, hands it to the inner driver,
 * and relays every inner event as a new event sent from this wrapper, turning booleans into 0/1
 * and enums into their names. Transport traffic runs both ways through the adapter: the External*
 * methods push connection state, status and received data in, while ExternalConnectChanged and
 * ExternalTransmitChanged carry connect requests and outgoing data out. One Serilog logger, picked
 * by platform and filtered by a shared level switch, is given to both driver and adapter, and
 * SetLogLevel adjusts that switch later.
 */
using System;
using Crestron.SimplSharp;
using AldeVan;
using Dgi_VisionarySolutionsDecoderDriver;
using Serilog;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Events;

namespace Dgi_SimplVisionarySolutionsDecoderDriver
{
    public class SimplVisionarySolutionsDecoderDriver
    {
        #region Local Variables

        /// <summary>
        /// Bridges the SIMPL transport signals and the inner driver; the same instance is passed
        /// into the driver's constructor.
        /// </summary>
        private readonly SimplDgiCommunicationsAdapter _dgiCommunicationsAdapter;
        private readonly VisionarySolutionsDecoderDriver _visionarySolutionsDecoderDriver;
        /// <summary>
        /// Assigned inside SetupLogger during construction and read by both loggers it builds, so
        /// SetLogLevel affects whichever logger was returned.
        /// </summary>
        private LoggingLevelSwitch _loggingLevelSwitch;

        #endregion

        #region Constructors

        public SimplVisionarySolutionsDecoderDriver()
        {
            _dgiCommunicationsAdapter = new SimplDgiCommunicationsAdapter();
            // The adapter's boolean connect request becomes 1 for true and 0 for false.
            _dgiCommunicationsAdapter.ExternalConnectChanged +=
                (sender, connect) => { ExternalConnectChanged?.Invoke(this, new SimplUShortEventArgs{Value = connect ? (ushort)1 : (ushort)0}); };
            _dgiCommunicationsAdapter.ExternalTransmitChanged +=
                (sender, data) => { ExternalTransmitChanged?.Invoke(this, new SimplStringEventArgs {Value = data}); };

            // The adapter's relay handlers are attached before the driver receives it.
            _visionarySolutionsDecoderDriver = new VisionarySolutionsDecoderDriver(_dgiCommunicationsAdapter);
            _visionarySolutionsDecoderDriver.StreamChanged += (sender, stream) =>
            {
                // Audio and Mode are sent as enum names; the encoder address passes through
                // unchanged.
                StreamChanged?.Invoke(this,
                    new SimplStreamEventArgs
                    {
                        Audio = stream.Audio.ToString(),
                        Mode = stream.Mode.ToString(),
                        EncoderIpAddress = stream.EncoderIpAddress
                    });
            };
            _visionarySolutionsDecoderDriver.VideoChanged += (sender, video) =>
            {
                // Each boolean becomes a 0/1 ushort, e.g. HdcpForceOn true gives 1, PowerSave
                // false gives 0.
                VideoChanged?.Invoke(this,
                    new SimplVideoEventArgs
                    {
                        Format = video.Format.ToString(),
                        Output = video.Output.ToString(),
                        GenLock = video.GenLock ? (ushort)1 : (ushort)0,
                        HdcpForceOff = video.HdcpForceOff ? (ushort)1 : (ushort)0,
                        HdcpForceOn = video.HdcpForceOn ? (ushort)1 : (ushort)0,
                        OsdText = video.OsdText,
                        PowerSave = video.PowerSave ? (ushort)1 : (ushort)0,
                        SourceTimeout = video.SourceTimeout ? (ushort)1 : (ushort)0
                    });
            };
            _visionarySolutionsDecoderDriver.VideoTimingChanged += (sender, videoTiming) =>
            {
                // Numeric timing values are sent as ToString text, e.g. a horizontal resolution
                // becomes its digits as a string.
                VideoTimingChanged?.Invoke(this,
                    new SimplVideoTimingEventArgs
                    {
                        HdcpPresent = videoTiming.HdcpPresent ? (ushort)1 : (ushort)0,
                        HdcpType = videoTiming.HdcpType.ToString(),
                        HorizontalResolution = videoTiming.HorizontalResolution.ToString(),
                        RefreshRate = videoTiming.RefreshRate.ToString(),
                        SignalType = videoTiming.SignalType.ToString(),
                        VerticalResolution = videoTiming.VerticalResolution.ToString(),
                        VideoSignalPresent = videoTiming.VideoSignalPresent ? (ushort)1 : (ushort)0
                    });
            };
            _visionarySolutionsDecoderDriver.VideoWallChanged += (sender, videoWall) =>
            {
                // Grid and size values are copied as numbers; only Active and Enabled are
                // flattened to 0/1, and Rotate and Stretch become names.
                VideoWallChanged?.Invoke(this,
                    new SimplVideoWallEventArgs
                    {
                        Row = videoWall.Row,
                        Column = videoWall.Column,
                        Active = videoWall.Active ? (ushort)1 : (ushort)0,
                        Enabled = videoWall.Enabled ? (ushort)1 : (ushort)0,
                        MaxColumns = videoWall.MaxColumns,
                        MaxRows = videoWall.MaxRows,
                        OverallHeight = videoWall.OverallHeight,
                        OverallWidth = videoWall.OverallWidth,
                        Rotate = videoWall.Rotate.ToString(),
                        Stretch = videoWall.Stretch.ToString(),
                        VisibleHeight = videoWall.VisibleHeight,
                        VisibleWidth = videoWall.VisibleWidth
                    });
            };

            // Driver and adapter share this one logger, so one level switch controls output from
            // both.
            var logger = SetupLogger();
            _visionarySolutionsDecoderDriver.ClassLogger = logger;
            _dgiCommunicationsAdapter.ClassLogger = logger;
        }

        #endregion

        #region Events

        public event EventHandler<SimplStreamEventArgs> StreamChanged;
        public event EventHandler<SimplVideoEventArgs> VideoChanged;
        public event EventHandler<SimplVideoTimingEventArgs> VideoTimingChanged;
        public event EventHandler<SimplVideoWallEventArgs> VideoWallChanged;

        #endregion

        #region Methods

        public void SetEncoderIpAddress(string encoderIpAddress)
        {
            _visionarySolutionsDecoderDriver.SetEncoderIpAddress(encoderIpAddress);
        }

        /// <summary>
        /// Passes the wall grid size plus this decoder's column and row to ActivateVideoWall.
        /// </summary>
        public void SetVideoWall(ushort maxColumns, ushort maxRows, ushort column, ushort row)
        {
            _visionarySolutionsDecoderDriver.ActivateVideoWall(maxColumns, maxRows, column, row);
        }

        public void DeactivateVideoWall()
        {
            _visionarySolutionsDecoderDriver.DeactivateVideoWall();
        }

        public void SetOsdText(string osdText)
        {
            _visionarySolutionsDecoderDriver.SetOsdText(osdText);
        }

        public void Register()
        {
            _visionarySolutionsDecoderDriver.Register();
        }

        public void Unregister()
        {
            _visionarySolutionsDecoderDriver.Unregister();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter casts the driver's VideoOutput value straight to ushort, while the setter
        /// maps codes by name.
        /// </summary>
        public ushort VideoOutputWhenNoEncoder
        {
            get { return (ushort)_visionarySolutionsDecoderDriver.VideoOutputWhenNoEncoder; }
            set
            {
                switch (value)
                {
                    // Setter codes: 0 selects Di, 1 selects Hdmi, 2 selects Stretch.
                    case 0:
                        _visionarySolutionsDecoderDriver.VideoOutputWhenNoEncoder = VideoOutput.Di;
                        break;
                    case 1:
                        _visionarySolutionsDecoderDriver.VideoOutputWhenNoEncoder = VideoOutput.Hdmi;
                        break;
                    case 2:
                        _visionarySolutionsDecoderDriver.VideoOutputWhenNoEncoder = VideoOutput.Stretch;
                        break;
                    default:
                        // Any other value, e.g. 5, leaves the current setting as it was.
                        return;
                }
            }
        }

        #region ISimplDgiCommunication Implementation

        public event EventHandler<SimplUShortEventArgs> ExternalConnectChanged;
        public event EventHandler<SimplStringEventArgs> ExternalTransmitChanged;

        public void ExternalConnectFeedback(ushort isConnected)
        {
            // Any nonzero value counts as connected, e.g. 2 becomes true.
            _dgiCommunicationsAdapter.ExternalConnectFeedback(isConnected > 0);
        }

        public void ExternalStatus(ushort status)
        {
            _dgiCommunicationsAdapter.ExternalStatus(status);
        }

        public void ExternalReceived(string data)
        {
            _dgiCommunicationsAdapter.ExternalReceived(data);
        }

        #endregion

        #region Logging

        public void SetLogLevel(ushort level)
        {
            // Levels follow LogEventLevel numbering, 0 Verbose up to 5 Fatal; a larger value such
            // as 6 is ignored and the level stays as it was.
            if (level > (ushort)LogEventLevel.Fatal)
                return;
            _loggingLevelSwitch.MinimumLevel = (LogEventLevel) level;
        }

        private Logger SetupLogger()
        {
            // The initializer overrides the constructor's Information level with Error, so only
            // Error and Fatal events pass until SetLogLevel is called.
            _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
            {
                MinimumLevel = LogEventLevel.Error
            };
            const string outputTemplate = "Class [{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}";

            // Both sinks accept Verbose, leaving the shared switch as the only filter.
            var crestronConsoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose, outputTemplate)
                .CreateLogger();

            // This sink's template omits the timestamp that the console template includes.
            var crestronErrorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose, "Class [{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            // Both loggers are built on every call, but only one is returned: the error log logger
            // on the Server platform, the console logger anywhere else.
            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                return crestronErrorLogLogger;

            return crestronConsoleLogger;
        }

        #endregion

        #endregion
    }
}
