/*
 * Wraps a DotNetTcpClient in an object with plain string and ushort members, turning the client's
 * data, status and connection events into StringEventArgs and UShortEventArgs events. The
 * constructor subscribes to the client's events, gives it a Serilog logger whose minimum level is
 * held by a shared switch, and hooks Crestron program and system events so that stopping or
 * rebooting disconnects the client. Received text is passed on in pieces of at most 250
 * characters, status codes become small numbers, and sends are serialized through a lock.
 * IpAddress takes either a literal address or a hostname to resolve.
 */
using System;
using System.Net;
using System.Threading;
using Crestron.SimplSharp;
using Dorrorel_Core.Interfaces.Communications;
using NorviDor;
using Serilog;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Crestron.Sinks;
using Serilog.Crestron.Sinks.CrestronConsole;
using Serilog.Events;

namespace NorviDor
{
    public class SimplTcpClientDriver
    {
        /// <summary>
        /// Starts at Error; the constructor replaces this instance inside SetupLogger, and
        /// SetLogLevel then changes the replacement that the loggers read.
        /// </summary>
        private LoggingLevelSwitch _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information) { MinimumLevel = LogEventLevel.Error };
        private readonly Dorrorel_DotNetTcpClient.DotNetTcpClient _dotNetTcpClient = new Dorrorel_DotNetTcpClient.DotNetTcpClient();
        /// <summary>
        /// Guards the chunking loop so pieces from two receive callbacks cannot interleave.
        /// </summary>
        private readonly object _dataReceivedLock = new object();
        private readonly object _dataSendLock = new object();

        public SimplTcpClientDriver()
        {
            // Wire up local events
            _dotNetTcpClient.StatusChanged += DotNetTcpClientOnStatusChanged;
            _dotNetTcpClient.DataReceived += DotNetTcpClientOnDataReceived;
            _dotNetTcpClient.ConnectionChanged += DotNetTcpClientOnConnectionChanged;

            // Setup logging interop
            _dotNetTcpClient.ClassLogger = SetupLogger();

            // Wire up CrestronEnvironment Events
            CrestronEnvironment.SystemEventHandler += OnCrestronEnvironmentOnSystemEventHandler;
            // Subscribes with instance methods, so the static Crestron events keep a reference to
            // this object.
            CrestronEnvironment.ProgramStatusEventHandler += OnCrestronEnvironmentOnProgramStatusEventHandler;
        }

        /// <summary>
        /// Only Stopping disconnects; Paused and Resumed fall through with nothing done.
        /// </summary>
        private async void OnCrestronEnvironmentOnProgramStatusEventHandler(eProgramStatusEventType programStatusEventType)
        {
            switch (programStatusEventType)
            {
                case eProgramStatusEventType.Stopping:
                    await _dotNetTcpClient.DisconnectAsync();
                    break;
                case eProgramStatusEventType.Paused:
                    break;
                case eProgramStatusEventType.Resumed:
                    break;
            }
        }

        /// <summary>
        /// Only Rebooting disconnects; the other listed system events are ignored.
        /// </summary>
        private async void OnCrestronEnvironmentOnSystemEventHandler(eSystemEventType systemEventType)
        {
            switch (systemEventType)
            {
                case eSystemEventType.Rebooting:
                    await _dotNetTcpClient.DisconnectAsync();
                    break;
                case eSystemEventType.DiskInserted:
                    break;
                case eSystemEventType.DiskRemoved:
                    break;
                case eSystemEventType.HDCPState:
                    break;
                case eSystemEventType.SleepStatus:
                    break;
            }
        }

        #region SIMPL Functions

        public void SetLogLevel(ushort level)
        {
            // Serilog levels run from Verbose (0) to Fatal (5), so any larger value is ignored;
            // for example, 2 sets Information.
            if (level > (ushort)LogEventLevel.Fatal) return;
            _loggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }

        private Logger SetupLogger()
        {
            // Recreated here so that both loggers below and SetLogLevel share this one switch.
            _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information) { MinimumLevel = LogEventLevel.Error };
            var consoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose, "[{SourceContext} - {Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            var errorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose, "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            // The server platform gets the error-log logger and others the console logger; both
            // sinks accept Verbose, so the switch alone filters.
            return CrestronEnvironment.DevicePlatform == eDevicePlatform.Server ? errorLogLogger : consoleLogger;
        }

        public string IpAddress
        {
            get => _dotNetTcpClient.IpAddress;
            set
            {
                // A parsed address is stored in its canonical text form; text that does not parse
                // is passed to ResolveHostname as a hostname.
                if (IPAddress.TryParse(value, out var s))
                    _dotNetTcpClient.IpAddress = s.ToString();
                else
                    _dotNetTcpClient.ResolveHostname(value);
            }
        }

        public ushort Port
        {
            get => _dotNetTcpClient.Port;
            set
            {
                // The port is assigned on a new thread, and the setter waits for it to finish.
                var thread1 = new Thread(() => _dotNetTcpClient.Port = value);
                thread1.Start();
                // Join blocks the caller until the assignment on the other thread has returned.
                thread1.Join();
            }
        }

        public event EventHandler<StringEventArgs>? DataReceived;

        /// <summary>
        /// Splits the text into 250-character pieces, raising DataReceived once per piece; a
        /// 600-character string gives pieces at offsets 0, 250 and 500 of lengths 250, 250 and 100.
        /// The do-while runs at least once, so an empty string still raises one event with an empty
        /// value.
        /// </summary>
        private void DotNetTcpClientOnDataReceived(object? p, DataReceivedEventArgs receivedData)
        {
            lock (_dataReceivedLock)
            {
                var start = 0;
                do
                {
                    var stringEventArgs = new StringEventArgs
                    {
                        Value = receivedData.String.Substring(start, Math.Min(250, receivedData.String.Length - start))
                    };
                    DataReceived?.Invoke(this, stringEventArgs);
                    start += 250;
                } while (start < receivedData.String.Length);
            }
        }

        public event EventHandler<UShortEventArgs>? StatusChanged;

        private void DotNetTcpClientOnStatusChanged(object? p, StatusChangedEventArgs newStatus)
        {
            // 99 marks a status with no mapped number; Disabling, Initialized, Initializing, Ready
            // and Unknown keep it and raise no event.
            ushort value = 99;
            switch (newStatus.Status)
            {
                case StatusCodes.Absent:
                    value = 0;
                    break;
                case StatusCodes.Connecting:
                    value = 1;
                    break;
                case StatusCodes.Connected:
                    value = 2;
                    break;
                case StatusCodes.Disabled:
                    value = 3;
                    break;
                case StatusCodes.Disabling:
                    break;
                case StatusCodes.Disconnected:
                    value = 4;
                    break;
                case StatusCodes.Disconnecting:
                    value = 5;
                    break;
                case StatusCodes.Enabled:
                    value = 6;
                    break;
                case StatusCodes.Enabling:
                    value = 7;
                    break;
                case StatusCodes.Faulted:
                    value = 8;
                    break;
                // Indeterminate shares 3 with Disabled, so a listener cannot tell the two apart.
                case StatusCodes.Indeterminate:
                    value = 3;
                    break;
                case StatusCodes.Initialized:
                    break;
                case StatusCodes.Initializing:
                    break;
                case StatusCodes.Ready:
                    break;
                case StatusCodes.Unknown:
                    break;
            }


            if (value != 99)
                StatusChanged?.Invoke(this, new UShortEventArgs { Value = value });
        }

        public event EventHandler<UShortEventArgs>? ConnectionChanged;

        /// <summary>
        /// Reports 1 when connected and 0 otherwise.
        /// </summary>
        private void DotNetTcpClientOnConnectionChanged(object? p, ConnectionChangedEventArgs connection)
        {
            if (connection.IsConnected)
                ConnectionChanged?.Invoke(this, new UShortEventArgs { Value = 1 });
            else
                ConnectionChanged?.Invoke(this, new UShortEventArgs { Value = 0 });
        }

        public void Connect()
        {
            _dotNetTcpClient.Connect();
        }

        public void Disconnect()
        {
            _dotNetTcpClient.Disconnect();
        }

        public void Send(string msg)
        {
            // Holds the lock for the whole call so concurrent sends go to the client one at a
            // time.
            lock (_dataSendLock)
            {
                _dotNetTcpClient.Send(msg);
            }
        }

        #endregion
    }

    public class StringEventArgs : EventArgs
    {
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string Value { get; set; } = "";
    }

    public class UShortEventArgs : EventArgs
    {
        public UInt16 Value { get; set; }
    }
}
