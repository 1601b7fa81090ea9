/*
 * Wraps a device driver and its UDP client in one class whose members take and raise ushort and
 * string values. The constructor builds the UDP client and hands it to the driver. It wires both
 * objects' events to this class's events and gives each a Serilog logger whose level is held in a
 * switch field that SetVisionaryLogLevel or SetCommunicationsLogLevel can change later. Commands
 * such as video wall, OSD, CEC, IR and GPIO pass straight to the driver. Driver state changes come
 * back as event args in which booleans become 1 or 0 and enums become text.
 */
using System;
using Serilog;
using Crestron.SimplSharp;
using Dorrorel_DotNetUdpClient;
using Dorrorel_VisionarySolutionsSeries4Driver;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Events;
using StatusCodes = Dorrorel_Core.Interfaces.Communications.StatusCodes;

// ReSharper disable once CheckNamespace
namespace ZenveVik
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class SimplVisionarySolutionsSeries4Driver
    {
        /// <summary>
        /// UDP transport that the driver receives in its constructor; this class sets its address
        /// and port and listens to its connection events.
        /// </summary>
        private readonly DotNetUdpClient _udpDriver;
        /// <summary>
        /// Device driver built over _udpDriver; the command methods forward to it and
        /// InitializeDriverEvents re-raises its change events.
        /// </summary>
        private readonly VisionarySolutionsSeries4Driver _visionarySolutionsSeries4Driver;

        private void CrestronEnvironmentOnProgramStatusEventHandler(eProgramStatusEventType programeventtype)
        {
            switch (programeventtype)
            {
                case eProgramStatusEventType.Paused:
                    // The program has been paused.
                    break;
                case eProgramStatusEventType.Resumed:
                    // The program has been resumed.
                    break;
                case eProgramStatusEventType.Stopping:
                    // The program has been stopped.
                    break;
            }
        }

        private void CrestronEnvironmentOnSystemEventHandler(eSystemEventType systemeventtype)
        {
            switch (systemeventtype)
            {
                case eSystemEventType.DiskInserted:
                    // Removable media was detected on the system
                    break;
                case eSystemEventType.DiskRemoved:
                    // Removable media was detached from the system
                    break;
                case eSystemEventType.Rebooting:
                    // The processor is about to be rebooted.
                    break;
                case eSystemEventType.ProjectDownload:
                    // A new project file has been downloaded to the system.
                    break;
                case eSystemEventType.BindStatusChanged:
                    // This event is raised when the control system detects that a subscribed device has changed online/offline status.
                    break;
            }
        }

        private void CrestronEnvironmentOnEthernetEventHandler(EthernetEventArgs ethernetEventArgs)
        {
            switch (ethernetEventArgs.EthernetEventType)
            {
                case eEthernetEventType.LinkUp:
                break;
            }
        }

        /// <summary>
        /// Maps level onto Serilog's LogEventLevel numbers (0 Verbose, 1 Debug, 2 Information, 3
        /// Warning, 4 Error, 5 Fatal); anything above 5 is ignored and the level stays as it was.
        /// For example 3 makes the driver logger emit Warning and above. The change reaches the
        /// live logger because that logger was built over this same switch instance.
        /// </summary>
        public void SetVisionaryLogLevel(ushort level)
        {
            if (level > (ushort)LogEventLevel.Fatal) return;
            _visionaryLoggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }

        /// <summary>
        /// Level switches read by the two loggers. The object initializer runs after the
        /// constructor argument, so each starts at Error, not Information; SetupVisionalryLogger
        /// and SetupCommunicationsLogger replace these instances with new ones, also at Error,
        /// before the loggers are built.
        /// </summary>
        private LoggingLevelSwitch _visionaryLoggingLevelSwitch = new LoggingLevelSwitch( LogEventLevel.Information ) { MinimumLevel = LogEventLevel.Error };
        private LoggingLevelSwitch _CommunicationsLoggingLevelSwitch = new LoggingLevelSwitch( LogEventLevel.Information ) { MinimumLevel = LogEventLevel.Error };
        
        /// <summary>
        /// Creates a fresh switch at Error and two loggers bound to it, one writing to the Crestron
        /// console and one to the Crestron error log, then returns only one of them. The field must
        /// be replaced before the loggers are configured, since ControlledBy keeps the instance
        /// passed in; later SetVisionaryLogLevel calls act on that same instance.
        /// </summary>
        private Logger SetupVisionalryLogger()
        {
            _visionaryLoggingLevelSwitch = new LoggingLevelSwitch( LogEventLevel.Information ) { MinimumLevel = LogEventLevel.Error };
            Logger consoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy( _visionaryLoggingLevelSwitch )
                .WriteTo
                .CrestronConsole()
                .CreateLogger();
            Logger errorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy( _visionaryLoggingLevelSwitch )
                .WriteTo
                .CrestronErrorLog()
                .CreateLogger();

            // On the Server device platform the error-log logger is returned; on every other
            // platform the console logger is.
            return CrestronEnvironment.DevicePlatform == eDevicePlatform.Server ? errorLogLogger : consoleLogger;
        }

        /// <summary>
        /// Same 0 to 5 range check as SetVisionaryLogLevel, applied to the switch behind the UDP
        /// client's logger; for example 1 enables Debug output from the communications layer and 9
        /// is ignored.
        /// </summary>
        public void SetCommunicationsLogLevel(ushort level)
        {
            if (level > (ushort)LogEventLevel.Fatal) return;
            _CommunicationsLoggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }
        
        /// <summary>
        /// Counterpart of SetupVisionalryLogger for the UDP client: replaces
        /// _CommunicationsLoggingLevelSwitch with a new one at Error and builds both loggers over
        /// it.
        /// </summary>
        private Logger SetupCommunicationsLogger()
        {
            _CommunicationsLoggingLevelSwitch = new LoggingLevelSwitch( LogEventLevel.Information ) { MinimumLevel = LogEventLevel.Error };
            Logger consoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy( _CommunicationsLoggingLevelSwitch )
                .WriteTo
                .CrestronConsole()
                .CreateLogger();
            Logger errorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy( _CommunicationsLoggingLevelSwitch )
                .WriteTo
                .CrestronErrorLog()
                .CreateLogger();

            // Chooses the sink by platform the same way: error log on Server, console elsewhere.
            return CrestronEnvironment.DevicePlatform == eDevicePlatform.Server ? errorLogLogger : consoleLogger;
        }

        /// <summary>
        /// The UDP client must exist before the driver, because the driver is constructed with it.
        /// Each object's event forwarding is wired right after that object is created. Loggers are
        /// attached afterwards, both starting at Error, and the Crestron environment handlers are
        /// subscribed last.
        /// </summary>
        public SimplVisionarySolutionsSeries4Driver()
        {
            _udpDriver = new DotNetUdpClient();
            InitializeCommunicationEvents();

            _visionarySolutionsSeries4Driver = new VisionarySolutionsSeries4Driver(_udpDriver);
            InitializeDriverEvents();

            Logger visionaryLogger = SetupVisionalryLogger();
            _visionarySolutionsSeries4Driver.ClassLogger = visionaryLogger; 

            Logger communicationsLogger = SetupCommunicationsLogger();
            _udpDriver.ClassLogger = communicationsLogger;

            CrestronEnvironment.EthernetEventHandler += CrestronEnvironmentOnEthernetEventHandler;
            CrestronEnvironment.SystemEventHandler += CrestronEnvironmentOnSystemEventHandler;
            CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironmentOnProgramStatusEventHandler;
        }

        /// <summary>
        /// Raised on each UDP ConnectionChanged, with Value 1 when connected and 0 otherwise.
        /// </summary>
        public event EventHandler<SimplUShortEventArgs> ConnectChanged;

        /// <summary>
        /// Raised with a numeric status code from the mapping in InitializeCommunicationEvents;
        /// statuses without a code raise nothing.
        /// </summary>
        public event EventHandler<SimplUShortEventArgs> ConnectionStatusChanged;

        /// <summary>
        /// Read and written directly on the UDP client; this class keeps no copy of the address.
        /// </summary>
        public string IpAddress
        {
            get => _udpDriver.IpAddress;
            set => _udpDriver.IpAddress = value;
        }

        /// <summary>
        /// Port of the UDP client, passed through the same way as IpAddress.
        /// </summary>
        public ushort Port
        {
            get => _udpDriver.Port;
            set => _udpDriver.Port = value;
        }

        /// <summary>
        /// Subscribes to the UDP client's events and re-raises them with this object as sender and
        /// new args, so handlers never receive the client itself.
        /// </summary>
        private void InitializeCommunicationEvents()
        {
            _udpDriver.ConnectionChanged += (sender, args) =>
            {
                ConnectChanged?.Invoke(this, new SimplUShortEventArgs { Value = (ushort)(args.IsConnected ? 1 : 0) });
            };
            _udpDriver.StatusChanged += (sender, args) =>
            {
                // 99 marks a status that has no code; the check after the switch drops it, so it
                // is never sent.
                var result = (ushort)99;
                // Codes: Connecting 0, Connected 1, Disconnected 2, Disconnecting 3, ResolvingHost
                // 4, ResolutionError 5, AuthenticationError 6, NameResolutionFailure 7,
                // IncompatibleProtocol 8. ConnectionFailed also reports 3, so a receiver sees it
                // the same as Disconnecting.
                switch (args.Status)
                {
                    case StatusCodes.Connecting:
                        result = 0;
                        break;
                    case StatusCodes.Connected:
                        result = 1;
                        break;
                    case StatusCodes.Disconnected:
                        result = 2;
                        break;
                    case StatusCodes.Disconnecting:
                        result = 3;
                        break;
                    case StatusCodes.ResolvingHost:
                        result = 4;
                        break;
                    case StatusCodes.ResolutionError:
                        result = 5;
                        break;
                    case StatusCodes.AuthenticationError:
                        result = 6;
                        break;
                    case StatusCodes.NameResolutionFailure:
                        result = 7;
                        break;
                    case StatusCodes.IncompatibleProtocol:
                        result = 8;
                        break;
                    case StatusCodes.ConnectionFailed:
                        result = 3;
                        break;
                    // UnableToResolve, Timeout, ConnectionTransient and AuthenticationTransient,
                    // like any status not listed, leave result at 99, so no event follows.
                    case StatusCodes.UnableToResolve:
                        break;
                    case StatusCodes.Timeout:
                        break;
                    case StatusCodes.ConnectionTransient:
                        break;
                    case StatusCodes.AuthenticationTransient:
                        break;
                }

                // For example a Timeout status arrives here with result 99 and nothing is raised,
                // while Connected raises Value 1.
                if (result != 99) ConnectionStatusChanged?.Invoke(this, new SimplUShortEventArgs { Value = result });
            };
        }

        /// <summary>
        /// Driver state events, re-raised by InitializeDriverEvents with this object as sender and
        /// values converted to ushort or string.
        /// </summary>
        public event EventHandler<SimplAudioEventArgs> AudioChanged;

        public event EventHandler<SimplAudioInfoEventArgs> AudioInfoChanged;

        public event EventHandler<SimplDeviceEventArgs> DeviceChanged;

        public event EventHandler<SimplIpEventArgs> IpChanged;

        public event EventHandler<SimplStreamEventArgs> StreamChanged;

        public event EventHandler<SimplUsbEventArgs> UsbChanged;

        public event EventHandler<SimplVideoEventArgs> VideoChanged;

        public event EventHandler<SimplVideoTimingEventArgs> VideoTimingChanged;

        public event EventHandler<SimplVideoWallEventArgs> VideoWallChanged;

        /// <summary>
        /// Passes the host address string to the driver unchanged; no check is made here.
        /// </summary>
        public void SetHostIpAddress(string hostIpAddress)
        {
            _visionarySolutionsSeries4Driver.SetHostIpAddress(hostIpAddress);
        }

        /// <summary>
        /// Forwards the wall size and this unit's column and row to the driver's ActivateVideoWall
        /// in the same order, with no range checks here.
        /// </summary>
        public void SetVideoWall(ushort maxColumns, ushort maxRows, ushort column, ushort row)
        {
            _visionarySolutionsSeries4Driver.ActivateVideoWall(maxColumns, maxRows, column, row);
        }

        public void DeactivateVideoWall()
        {
            _visionarySolutionsSeries4Driver.DeactivateVideoWall();
        }

        /// <summary>
        /// Passes the OSD text to the driver unchanged.
        /// </summary>
        public void SetOsdText(string osdText)
        {
            _visionarySolutionsSeries4Driver.SetOsdText(osdText);
        }

        /// <summary>
        /// Passes the CEC string to the driver's SendCecCommand unchanged.
        /// </summary>
        public void SendCec(string cec)
        {
            _visionarySolutionsSeries4Driver.SendCecCommand(cec);
        }

        /// <summary>
        /// Passes the IR string to the driver unchanged.
        /// </summary>
        public void SendIr(string ir)
        {
            _visionarySolutionsSeries4Driver.SendIr(ir);
        }

        /// <summary>
        /// Turns the given GPIO output on by calling the driver with true; unlike ToggleGpioOut,
        /// the unit number is not checked here.
        /// </summary>
        public void SetGpioOut(ushort unit)
        {
            _visionarySolutionsSeries4Driver.SetGpioOut(unit, true);
        }

        /// <summary>
        /// Same call as SetGpioOut, but with false.
        /// </summary>
        public void ResetGpioOut(ushort unit)
        {
            _visionarySolutionsSeries4Driver.SetGpioOut(unit, false);
        }

        /// <summary>
        /// Toggles by reading the driver's cached Device.GpioOut1 or GpioOut2 and sending the
        /// opposite value, so the result is only as current as the last Device state the driver
        /// holds. For example, if GpioOut2 reads true, unit 2 is sent false. Units other than 1 and
        /// 2 do nothing.
        /// </summary>
        public void ToggleGpioOut(ushort unit)
        {
            switch (unit)
            {
                case 1:
                    _visionarySolutionsSeries4Driver.SetGpioOut(1, !_visionarySolutionsSeries4Driver.Device.GpioOut1);
                    break;
                case 2:
                    _visionarySolutionsSeries4Driver.SetGpioOut(2, !_visionarySolutionsSeries4Driver.Device.GpioOut2);
                    break;
            }
        }

        /// <summary>
        /// Forwards to the driver's Register; Unregister, EnablePolling and DisablePolling below
        /// forward the same way and add nothing.
        /// </summary>
        public void Register()
        {
            _visionarySolutionsSeries4Driver.Register();
        }

        public void Unregister()
        {
            _visionarySolutionsSeries4Driver.Unregister();
        }

        public void EnablePolling()
        {
            _visionarySolutionsSeries4Driver.EnablePolling();
        }

        public void DisablePolling()
        {
            _visionarySolutionsSeries4Driver.DisablePolling();
        }

        /// <summary>
        /// The getter returns the numeric value of the driver's VideoOutput enum. The setter
        /// accepts only 0 for None, 1 for TestPattern and 2 for Slate; any other value leaves the
        /// driver's setting unchanged.
        /// </summary>
        public ushort VideoOutputWhenNoEncoder
        {
            get => (ushort)_visionarySolutionsSeries4Driver.VideoOutputWhenNoEncoder;
            set
            {
                switch (value)
                {
                    case 0:
                        _visionarySolutionsSeries4Driver.VideoOutputWhenNoEncoder = VideoOutput.None;
                        break;
                    case 1:
                        _visionarySolutionsSeries4Driver.VideoOutputWhenNoEncoder = VideoOutput.TestPattern;
                        break;
                    case 2:
                        _visionarySolutionsSeries4Driver.VideoOutputWhenNoEncoder = VideoOutput.Slate;
                        break;
                }
            }
        }

        /// <summary>
        /// Re-raises each driver change event as this class's matching event. Every bool becomes 1
        /// or 0, some values become text through ToString, and some numbers are cast to ushort;
        /// strings pass through as they are. Each handler builds new args per event and raises
        /// nothing when no one has subscribed.
        /// </summary>
        private void InitializeDriverEvents()
        {
            _visionarySolutionsSeries4Driver.AudioChanged += (sender, audio) =>
            {
                // Volume is cast to ushort and DacMux is sent as ToString text; the three mute
                // flags become 1 or 0.
                AudioChanged?.Invoke(this, new SimplAudioEventArgs
                {
                    DacMux = audio.DacMux.ToString(),
                    DacMute = (ushort)(audio.DacMute ? 1 : 0),
                    Mute = (ushort)(audio.Mute ? 1 : 0),
                    Volume = (ushort)audio.Volume,
                    HdmiMute = (ushort)(audio.HdmiMute ? 1 : 0)
                });
            };
            // Audio info fields pass through as the driver's values; only State is converted, to 1
            // or 0.
            _visionarySolutionsSeries4Driver.AudioInfoChanged += (sender, audioInfo) => { AudioInfoChanged?.Invoke(this, new SimplAudioInfoEventArgs { SampleFreq = audioInfo.SampleFreq, SampleSize = audioInfo.SampleSize, Source = audioInfo.Source, State = (ushort)(audioInfo.State ? 1 : 0), Type = audioInfo.Type, ValidChannels = audioInfo.ValidChannels }); };
            _visionarySolutionsSeries4Driver.DeviceChanged += (sender, device) =>
            {
                // GPIO inputs and outputs, DuetInstalled and IsEncoder become 1 or 0; identity
                // strings such as MacAddress, Model and Serial pass through.
                DeviceChanged?.Invoke(this, new SimplDeviceEventArgs
                {
                    DuetInstalled = (ushort)(device.DuetInstalled ? 1 : 0),
                    Firmware = device.Firmware,
                    FirmwareDate = device.FirmwareDate,
                    GpioIn1 = (ushort)(device.GpioIn1 ? 1 : 0),
                    GpioIn2 = (ushort)(device.GpioIn2 ? 1 : 0),
                    GpioOut1 = (ushort)(device.GpioOut1 ? 1 : 0),
                    GpioOut2 = (ushort)(device.GpioOut2 ? 1 : 0),
                    Id = device.Id,
                    IsEncoder = (ushort)(device.IsEncoder ? 1 : 0),
                    MacAddress = device.MacAddress,
                    Model = device.Model,
                    Serial = device.Serial
                });
            };
            _visionarySolutionsSeries4Driver.IpChanged += (sender, ip) =>
            {
                // DhcpMode goes out as text, the two VLAN tags are cast to ushort and
                // VlanTrunkMode becomes 1 or 0.
                IpChanged?.Invoke(this, new SimplIpEventArgs
                {
                    Address = ip.Address,
                    DhcpMode = ip.DhcpMode.ToString(),
                    DnsServer = ip.DnsServer,
                    Gateway = ip.Gateway,
                    NetMask = ip.NetMask,
                    VlanTagDante = (ushort)ip.VlanTagDante,
                    VlanTagStream = (ushort)ip.VlanTagStream,
                    VlanTrunkMode = (ushort)(ip.VlanTrunkMode ? 1 : 0)
                });
            };
            _visionarySolutionsSeries4Driver.StreamChanged += (sender, stream) =>
            {
                // Audio and Mode go out as ToString text; Host passes through.
                StreamChanged?.Invoke(this, new SimplStreamEventArgs { Audio = stream.Audio.ToString(), Host = stream.Host, Mode = stream.Mode.ToString() });
            };
            _visionarySolutionsSeries4Driver.UsbChanged += (sender, usb) =>
            {
                // Enabled and KvmFast become 1 or 0; UsbMode is sent as text.
                UsbChanged?.Invoke(this, new SimplUsbEventArgs
                {
                    Enabled = (ushort)(usb.Enabled ? 1 : 0),
                    KvmFast = (ushort)(usb.KvmFast ? 1 : 0),
                    UsbMode = usb.UsbMode.ToString()
                });
            };
            _visionarySolutionsSeries4Driver.VideoChanged += (sender, video) =>
            {
                // HdcpForceOn is sent as text while HdcpForceOff is a 1 or 0 flag, so the two HDCP
                // settings arrive in different forms.
                VideoChanged?.Invoke(this, new SimplVideoEventArgs
                {
                    Format = video.Format.ToString(),
                    GenLock = (ushort)(video.GenLock ? 1 : 0),
                    HdcpForceOn = video.HdcpForceOn.ToString(),
                    OsdText = video.OsdText,
                    Output = video.Output.ToString(),
                    PowerSave = (ushort)(video.PowerSave ? 1 : 0),
                    SourceTimeout = (ushort)(video.SourceTimeout ? 1 : 0),
                    HdcpForceOff = (ushort)(video.HdcpForceOff ? 1 : 0),
                });
            };
            _visionarySolutionsSeries4Driver.VideoTimingChanged += (sender, videoTiming) =>
            {
                // Writes HdcpConvert to the Crestron console on every timing change, whatever the
                // log levels, before raising the event.
                CrestronConsole.PrintLine("HdcpConvert: {0}", videoTiming.HdcpConvert);
                // Resolutions and refresh rate become text through ToString; the signal and HDCP
                // presence flags become 1 or 0.
                VideoTimingChanged?.Invoke(this, new SimplVideoTimingEventArgs
                {
                    HdcpConvert = videoTiming.HdcpConvert.ToString(),
                    HdcpPresent = (ushort)(videoTiming.HdcpPresent ? 1 : 0),
                    HdcpType = videoTiming.HdcpType,
                    HorizontalResolution = videoTiming.HorizontalResolution.ToString(),
                    RefreshRate = videoTiming.RefreshRate.ToString(),
                    SignalType = videoTiming.SignalType,
                    VerticalResolution = videoTiming.VerticalResolution.ToString(),
                    VideoSignalPresent = (ushort)(videoTiming.VideoSignalPresent ? 1 : 0)
                });
            };
            _visionarySolutionsSeries4Driver.VideoWallChanged += (sender, videoWall) =>
            {
                // Active and Enabled become 1 or 0, Rotate and Stretch are sent as text, and
                // positions and sizes are copied as they are.
                VideoWallChanged?.Invoke(this, new SimplVideoWallEventArgs
                {
                    Active = (ushort)(videoWall.Active ? 1 : 0),
                    Column = videoWall.Column,
                    Enabled = (ushort)(videoWall.Enabled ? 1 : 0),
                    MaxColumns = videoWall.MaxColumns,
                    MaxRows = videoWall.MaxRows,
                    OverallHeight = videoWall.OverallHeight,
                    OverallWidth = videoWall.OverallWidth,
                    Rotate = videoWall.Rotate.ToString(),
                    Row = videoWall.Row,
                    Stretch = videoWall.Stretch.ToString(),
                    VisibleHeight = videoWall.VisibleHeight,
                    VisibleWidth = videoWall.VisibleWidth
                });
            };
        }
    }

    /// <summary>
    /// Audio state raised by AudioChanged, with flags as 1 or 0. Setters are internal, so only this
    /// assembly fills these args, and strings start as "" rather than null.
    /// </summary>
    public class SimplAudioEventArgs : EventArgs
    {
        public string DacMux { get; internal set; } = "";
        public ushort DacMute { get; internal set; }
        public ushort Mute { get; internal set; }
        public ushort Volume { get; internal set; }
        public ushort HdmiMute { get; internal set; }
    }

    /// <summary>
    /// Audio info from AudioInfoChanged; State is 1 or 0 and the other fields carry the driver's
    /// strings.
    /// </summary>
    public class SimplAudioInfoEventArgs : EventArgs
    {
        public ushort State { get; internal set; }
        public string Source { get; internal set; } = "";
        public string Type { get; internal set; } = "";
        public string SampleFreq { get; internal set; } = "";
        public string SampleSize { get; internal set; } = "";
        public string ValidChannels { get; internal set; } = "";
    }

    /// <summary>
    /// Device state from DeviceChanged; each ushort here is a 1 or 0 flag.
    /// </summary>
    public class SimplDeviceEventArgs : EventArgs
    {
        public ushort DuetInstalled { get; internal set; }
        public ushort IsEncoder { get; internal set; }
        public ushort GpioIn1 { get; internal set; }
        public ushort GpioIn2 { get; internal set; }
        public ushort GpioOut1 { get; internal set; }
        public ushort GpioOut2 { get; internal set; }

        public string MacAddress { get; internal set; } = "";
        public string Firmware { get; internal set; } = "";
        public string FirmwareDate { get; internal set; } = "";
        public string Id { get; internal set; } = "";
        public string Model { get; internal set; } = "";
        public string Serial { get; internal set; } = "";
    }

    /// <summary>
    /// Network settings from IpChanged; VlanTrunkMode is 1 or 0 while the VLAN tags are numbers.
    /// </summary>
    public class SimplIpEventArgs : EventArgs
    {
        public string Address { get; internal set; } = "";
        public string DnsServer { get; internal set; } = "";
        public string Gateway { get; internal set; } = "";
        public string DhcpMode { get; internal set; } = "";
        public string NetMask { get; internal set; } = "";
        public ushort VlanTrunkMode { get; internal set; }
        public ushort VlanTagDante { get; internal set; }
        public ushort VlanTagStream { get; internal set; }
    }

    /// <summary>
    /// Stream settings from StreamChanged, all as text.
    /// </summary>
    public class SimplStreamEventArgs : EventArgs
    {
        public string Host { get; internal set; } = "";
        public string Mode { get; internal set; } = "";
        public string Audio { get; internal set; } = "";
    }

    public class SimplStringEventArgs : EventArgs
    {
        public string Value { get; set; } = "";
    }

    /// <summary>
    /// USB settings from UsbChanged; KvmFast and Enabled are 1 or 0.
    /// </summary>
    public class SimplUsbEventArgs : EventArgs
    {
        public string UsbMode { get; internal set; } = "";
        public ushort KvmFast { get; internal set; }
        public ushort Enabled { get; internal set; }
    }

    /// <summary>
    /// Single value for ConnectChanged (1 or 0) and ConnectionStatusChanged (0 to 8); unlike most
    /// args here, its setter is public.
    /// </summary>
    public class SimplUShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }

    /// <summary>
    /// Video settings from VideoChanged; GenLock, HdcpForceOff, PowerSave and SourceTimeout are 1
    /// or 0.
    /// </summary>
    public class SimplVideoEventArgs : EventArgs
    {
        public string Format { get; internal set; } = "";
        public ushort GenLock { get; internal set; }
        public string HdcpForceOn { get; internal set; } = "";
        public ushort HdcpForceOff { get; internal set; }
        public string Output { get; internal set; } = "";
        public string OsdText { get; internal set; } = "";
        public ushort PowerSave { get; internal set; }
        public ushort SourceTimeout { get; internal set; }
    }

    /// <summary>
    /// Timing from VideoTimingChanged; resolutions and refresh rate are text, and the two presence
    /// fields are 1 or 0.
    /// </summary>
    public class SimplVideoTimingEventArgs : EventArgs
    {
        public ushort VideoSignalPresent { get; internal set; }
        public ushort HdcpPresent { get; internal set; }
        public string HorizontalResolution { get; internal set; } = "";
        public string VerticalResolution { get; internal set; } = "";
        public string RefreshRate { get; internal set; } = "";
        public string HdcpType { get; internal set; } = "";
        public string HdcpConvert { get; internal set; } = "";
        public string SignalType { get; internal set; } = "";
    }

    /// <summary>
    /// Video wall layout from VideoWallChanged; Enabled and Active are 1 or 0, Rotate and Stretch
    /// are text, and the rest are numbers copied from the driver.
    /// </summary>
    public class SimplVideoWallEventArgs : EventArgs
    {
        public ushort Column { get; internal set; }
        public ushort MaxColumns { get; internal set; }
        public ushort MaxRows { get; internal set; }
        public ushort OverallHeight { get; internal set; }
        public ushort OverallWidth { get; internal set; }
        public ushort Row { get; internal set; }
        public ushort VisibleHeight { get; internal set; }
        public ushort VisibleWidth { get; internal set; }
        public ushort Enabled { get; internal set; }
        public ushort Active { get; internal set; }
        public string Rotate { get; internal set; } = "";
        public string Stretch { get; internal set; } = "";
    }
}
