/*
 * Wraps a Tascam Blu-ray driver for use from SIMPL. Feedback and received text from SIMPL go into
 * a communications adapter, and the adapter's connect and transmit events come back out as SIMPL
 * event args. Button and power methods forward straight to the driver. Its status and power events
 * are turned into ushort flags, a 0–65535 progress value and hh:mm:ss strings. The constructor
 * hooks the adapter events first, then builds the driver over that adapter, hooks its events and
 * assigns the logger. The logger's minimum level lives in one switch that SetLogLevel changes at
 * run time.
 */
using System;
using Crestron.SimplSharp;
using Dorrorel_SimplCommunicationsAdapter;
using Dorrorel_TascamBdmp4KBluRayDriver;
using Serilog;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Crestron.Sinks;
using Serilog.Events;

namespace VelroLix
{
    public class SimplTascamBdMp4KbluRayDriver
    {
        private readonly SimplCommunicationsAdapter _adapter;
        private readonly TascamBdmp4KBluRayDriver _tascamDriver;
        /// <summary>
        /// The object initializer runs after the constructor argument, so logging actually starts
        /// at Error; SetLogLevel later moves this one shared switch.
        /// </summary>
        private readonly LoggingLevelSwitch _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
        {
            MinimumLevel = LogEventLevel.Error
        };

        public SimplTascamBdMp4KbluRayDriver()
        {
            // Create the transport adapter that integrates with SIMPL
            _adapter = new SimplCommunicationsAdapter();
            // Adapter events are hooked before the driver is built on this adapter, so the relay
            // is in place from the start.
            InitializeCommunicationEvents();

            // Create the tascam driver. This driver handles protocol and messaging for this device class.
            _tascamDriver = new TascamBdmp4KBluRayDriver(_adapter, null);
            // Driver events are hooked straight after construction, before any connect, so the
            // first status and power updates reach SIMPL.
            InitializeDriverEvents();

            // Setup Logger. Logging interface must be set before calling .Connect()
            // The logger is assigned here, before any Connect call, as the driver requires.
            _tascamDriver.ClassLogger = SetupLogger();

            // System event handlers (environment lifecycle hooks)
            CrestronEnvironment.EthernetEventHandler     += CrestronEnvironmentOnEthernetEventHandler;
            CrestronEnvironment.SystemEventHandler       += CrestronEnvironmentOnSystemEventHandler;
            CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironmentOnProgramStatusEventHandler;
        }

        public string MacAddress
        {
            // A null address from the driver is returned as an empty string.
            get => _tascamDriver.WakeOnLanMacAddress ?? "";
            set => _tascamDriver.WakeOnLanMacAddress = value;
        }

        public event EventHandler<SimplPlayerStateEventArgs> PlayerStateChanged;
        public event EventHandler<SimplPowerStatusEventArgs> PowerStatusChanged;
        public event EventHandler<SimplUShortEventArgs> ComDriverConnectChanged;
        public event EventHandler<SimplStringEventArgs> ComDriverTransmitChanged;

        /// <summary>
        /// These three methods feed SIMPL-side connect feedback, status and received data into the
        /// adapter that the driver was built on.
        /// </summary>
        public void ComDriverConnectFeedback(ushort connect)
        {
            _adapter.ComDriverConnectFeedback(connect);
        }

        public void ComDriverStatusFeedback(ushort status)
        {
            _adapter.ComDriverStatus(status);
        }

        public void ComDriverReceived(string message)
        {
            _adapter.ComDriverReceived(message);
        }

        public ushort ComDriverCommunicationType
        {
            get => _adapter.ComDriverCommunicationType;
            set => _adapter.ComDriverCommunicationType = value;
        }

        /// <summary>
        /// Holds the last value from the adapter's connect event; it starts at 0 and changes only
        /// in the handler below.
        /// </summary>
        public ushort CommDriverConnect { get; private set; }

        private void InitializeCommunicationEvents()
        {
            // Relay connect and transmit events as Simpl-friendly args
            _adapter.ComDriverConnectChanged += (sender, args) =>
            {
                // Cached before the event fires, so handlers that read CommDriverConnect already
                // see the new value.
                CommDriverConnect = args;
                ComDriverConnectChanged?.Invoke(this, new SimplUShortEventArgs() { Value = args });
            };

            _adapter.ComDriverTransmitChanged += (sender, message) =>
            {
                ComDriverTransmitChanged?.Invoke(this, new SimplStringEventArgs() { Value = message });
            };
        }

        public void PowerOn() => _tascamDriver.PowerOn();
        public void PowerOff() => _tascamDriver.PowerOff();

        public void Press0() => _tascamDriver.Press0();
        public void Press1() => _tascamDriver.Press1();
        public void Press2() => _tascamDriver.Press2();
        public void Press3() => _tascamDriver.Press3();
        public void Press4() => _tascamDriver.Press4();
        public void Press5() => _tascamDriver.Press5();
        public void Press6() => _tascamDriver.Press6();
        public void Press7() => _tascamDriver.Press7();
        public void Press8() => _tascamDriver.Press8();
        public void Press9() => _tascamDriver.Press9();
        public void PressBack() => _tascamDriver.PressBack();
        public void PressBlue() => _tascamDriver.PressBlue();
        public void PressDownArrow() => _tascamDriver.PressDownArrow();
        public void PressExit() => _tascamDriver.PressExit();
        public void PressFastForward() => _tascamDriver.PressFastForward();
        public void PressFastRewind() => _tascamDriver.PressFastRewind();
        public void PressGreen() => _tascamDriver.PressGreen();
        /// <summary>
        /// The SIMPL name differs from the driver call: TopMenu sends the driver's Guide press.
        /// </summary>
        public void PressTopMenu() => _tascamDriver.PressGuide();
        public void PressHome() => _tascamDriver.PressHome();
        public void PressInfo() => _tascamDriver.PressInfo();
        public void PressLeftArrow() => _tascamDriver.PressLeftArrow();
        /// <summary>
        /// SetupMenu maps to the driver's Menu press.
        /// </summary>
        public void PressSetupMenu() => _tascamDriver.PressMenu();
        public void PressOk() => _tascamDriver.PressOk();
        public void PressOptionMenu() => _tascamDriver.PressOptionMenu();
        public void PressPageDown() => _tascamDriver.PressPageDown();
        public void PressPageUp() => _tascamDriver.PressPageUp();
        public void PressPause() => _tascamDriver.PressPause();
        public void PressPlay() => _tascamDriver.PressPlay();
        public void PressRed() => _tascamDriver.PressRed();
        public void PressRightArrow() => _tascamDriver.PressRightArrow();
        public void PressStop() => _tascamDriver.PressStop();
        public void PressTrackNext() => _tascamDriver.PressTrackNext();
        public void PressTrackPrevious() => _tascamDriver.PressTrackPrevious();
        public void PressUpArrow() => _tascamDriver.PressUpArrow();
        public void PressYellow() => _tascamDriver.PressYellow();
        public void PressOpenTray() => _tascamDriver.PressOpenTray();
        public void PressCloseTray() => _tascamDriver.PressCloseTray();

        /// <summary>
        /// These two methods only set the driver's elapsed-time polling flag to true or false.
        /// </summary>
        public void EnableTimeElapsedUpdates() => _tascamDriver.EnableElapsedTimePolling = true;
        public void DisableTimeElapsedUpdates() => _tascamDriver.EnableElapsedTimePolling = false;

        private void InitializeDriverEvents()
        {
            _tascamDriver.StatusChanged += (sender, status) =>
            {
                // Total runtime is rebuilt as elapsed plus remaining, with a missing part counted
                // as zero; for example, 30 min elapsed and 90 min remaining give 7200 s in total.
                TimeSpan totalTimeSpan = (status.TimeElapsed ?? TimeSpan.Zero) + (status.TimeRemaining ?? TimeSpan.Zero);
                double timeElapsed = status.TimeElapsed?.TotalSeconds ?? 0;

                double totalTime = totalTimeSpan.TotalSeconds;
                // A zero total gives 0 instead of dividing by zero; in the example, 1800 / 7200 =
                // 0.25.
                double timeElapsedPercentage = totalTime == 0 ? 0 : (timeElapsed / totalTime);
                // Scales to the full ushort range: 65535 × 0.25 = 16383.75, which rounds to 16384;
                // Math.Round's default rounds exact halves to even.
                double scaledFullScaleWeightedTimeElapsed = Math.Round(65535 * timeElapsedPercentage);

                ushort fullScaleWeightedTimeElapsed;
                // Clamping keeps the cast in range when the ratio falls outside 0..1, for instance
                // with a negative remaining time.
                if (scaledFullScaleWeightedTimeElapsed < 0) fullScaleWeightedTimeElapsed = 0;
                else if (scaledFullScaleWeightedTimeElapsed > 65535) fullScaleWeightedTimeElapsed = 65535;
                else fullScaleWeightedTimeElapsed = (ushort)scaledFullScaleWeightedTimeElapsed;

                // Missing times are sent as 00:00:00; the hh specifier prints only the hours
                // component (0–23), so whole days are not shown.
                PlayerStateChanged?.Invoke(this, new SimplPlayerStateEventArgs
                {
                    ChapterCount = status.ChapterCount,
                    TimeRemaining = status.TimeRemaining?.ToString("hh\\:mm\\:ss") ?? "00:00:00",
                    MediaStatus = status.MediaStatus,
                    TimeElapsedFullScaleWeighted = fullScaleWeightedTimeElapsed,
                    TimeElapsedString = status.TimeElapsed?.ToString("hh\\:mm\\:ss") ?? "00:00:00",
                    ChapterCurrent = status.ChapterCurrent,
                    TitleCount = status.TitleCount,
                    TitleCurrent = status.TitleCurrent,
                    TotalTime = TimeSpan.FromSeconds(totalTime).ToString("hh\\:mm\\:ss"),
                    TransportStatus = status.TransportStatus
                });
            };

            _tascamDriver.PowerStatusChanged += (sender, powerStatus) =>
            {
                PowerStatusChanged?.Invoke(this, new SimplPowerStatusEventArgs()
                {
                    IsPoweredOn = (ushort) ((powerStatus.PowerStatus ?? PowerStatus.Off) == PowerStatus.On ? 1 : 0),
                    IsPoweredOff = (ushort) (powerStatus.PowerStatus == PowerStatus.Off ? 1 : 0),
                    IsPoweringOff = (ushort) ((powerStatus.PowerStatus ?? PowerStatus.Off) == PowerStatus.PoweringOff ? 1 : 0),
                    IsPoweringOn = (ushort) ((powerStatus.PowerStatus ?? PowerStatus.Off) == PowerStatus.PoweringOn ? 1 : 0)
                });
            };
        }

        private void CrestronEnvironmentOnProgramStatusEventHandler(eProgramStatusEventType programeventtype)
        {
            switch (programeventtype)
            {
                case eProgramStatusEventType.Stopping:
                    break;
                case eProgramStatusEventType.Paused:
                    break;
                case eProgramStatusEventType.Resumed:
                    break;
            }
        }

        private void CrestronEnvironmentOnSystemEventHandler(eSystemEventType systemeventtype)
        {
            switch (systemeventtype)
            {
                case eSystemEventType.DiskInserted:
                    break;
                case eSystemEventType.DiskRemoved:
                    break;
                case eSystemEventType.Rebooting:
                    break;
            }
        }

        private void CrestronEnvironmentOnEthernetEventHandler(EthernetEventArgs etherneteventargs)
        {
            switch (etherneteventargs.EthernetEventType)
            {
                case eEthernetEventType.LinkDown:
                    break;
                default:
                    break;
            }
        }

        public void SetLogLevel(ushort level)
        {
            // Example: 2 becomes Information; 6 or more is ignored and the current level is kept.
            if (level > (ushort)LogEventLevel.Fatal) return; // Verbose=0 ... Fatal=5
            // Both loggers built in SetupLogger read this switch, so the change applies to the
            // logger already in use.
            _loggingLevelSwitch.MinimumLevel = (LogEventLevel) level;
        }

        /// <summary>
        /// Builds a console logger whose template has a timestamp and an error-log logger whose
        /// template has none, both bound to the shared level switch.
        /// </summary>
        private Logger SetupLogger()
        {
            var consoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronConsole(outputTemplate: "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            var errorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(outputTemplate: "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            // On the Server platform the error-log logger is returned; on any other platform the
            // console one is returned.
            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                return errorLogLogger;
            else
                return consoleLogger;
        }
    }
}
