/*
 * Wraps a UDP client so callers can set address and port, connect, disconnect and send strings,
 * and get its events back as string or ushort arguments. Received text is raised in pieces of at
 * most 250 characters, and client status codes become small numbers. The constructor wires the
 * client's events, gives it a logger whose level SetLogLevel can change later, and hooks the
 * controller's events so the client is disconnected when the program stops or the system reboots.
 */
using System;
using System.Net;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_DotNetUdpClient;
using Serilog;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Crestron.Sinks;

namespace GalnoBex
{
    public class SimplUdpClientDriver
    {
        /// <summary>
        /// SetupLogger replaces this switch during construction, so SetLogLevel always acts on the
        /// switch that both built loggers share; it starts at Error.
        /// </summary>
        private LoggingLevelSwitch _loggingLevelSwitch = new LoggingLevelSwitch(Serilog.Events.LogEventLevel.Information)
        {
            MinimumLevel = Serilog.Events.LogEventLevel.Error
        };
        private readonly DotNetUdpClient _dotNetUdpClient = new DotNetUdpClient();

        /// <summary>
        /// Only Stopping does work: it awaits the client's disconnect before the handler returns to
        /// the event source; Paused and Resumed are ignored.
        /// </summary>
        private async void OnCrestronEnvironmentOnProgramStatusEventHandler(
            eProgramStatusEventType programStatusEventType)
        {
            switch (programStatusEventType)
            {
                case eProgramStatusEventType.Stopping:
                    await _dotNetUdpClient.DisconnectAsync();
                    break;
                case eProgramStatusEventType.Paused:
                    break;
                case eProgramStatusEventType.Resumed:
                    break;
            }
        }

        private async void OnCrestronEnvironmentOnSystemEventHandler(eSystemEventType systemEventType)
        {
            switch (systemEventType)
            {
                case eSystemEventType.DiskInserted:
                    break;
                case eSystemEventType.DiskRemoved:
                    break;
                // Rebooting is the only system event handled; it disconnects the client just as a
                // program stop does.
                case eSystemEventType.Rebooting:
                    await _dotNetUdpClient.DisconnectAsync();
                    break;
                case eSystemEventType.ServiceStateChange:
                    break;
                case eSystemEventType.SymbolListChanged:
                    break;
            }
        }

        /// <summary>
        /// Level is the numeric Serilog level, from 0 (Verbose) to 5 (Fatal); for example 2 selects
        /// Information, and 6 or above is ignored, keeping the current level.
        /// </summary>
        public void SetLogLevel(ushort level)
        {
            if (level > (ushort)Serilog.Events.LogEventLevel.Fatal) return;
            _loggingLevelSwitch.MinimumLevel = (Serilog.Events.LogEventLevel) level;
        }

        /// <summary>
        /// Both loggers let every level through their sinks, so only the shared switch filters. A
        /// Server platform gets the error-log logger, whose template has no timestamp; other
        /// platforms get the console logger.
        /// </summary>
        private Logger SetupLogger()
        {
            _loggingLevelSwitch = new LoggingLevelSwitch(Serilog.Events.LogEventLevel.Information)
            {
                MinimumLevel = Serilog.Events.LogEventLevel.Error
            };
            var logger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronConsole(restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                    outputTemplate: "[{SourceContext} - {Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            var errorLogLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                    outputTemplate: "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server) return errorLogLogger;
            return logger;
        }

        public string IpAddress
        {
            get { return _dotNetUdpClient.IpAddress; }
            set
            {
                // A literal address is stored in its parsed, normalized text form; any other text
                // is handed to the client as a hostname to resolve.
                if (IPAddress.TryParse(value, out var myAddress))
                {
                    _dotNetUdpClient.IpAddress = myAddress.ToString();
                    return;
                }

                _dotNetUdpClient.ResolveHostname(value);
            }
        }

        public ushort Port
        {
            get { return _dotNetUdpClient.Port; }
            set { _dotNetUdpClient.Port = value; }
        }

        public SimplUdpClientDriver()
        {
            _dotNetUdpClient.StatusChanged += DotNetUdpClientOnStatusChanged;
            _dotNetUdpClient.DataReceived += DotNetUdpClientOnDataReceived;
            _dotNetUdpClient.ConnectionChanged += DotNetUdpClientOnConnectionChanged;
            
            // This must run in the constructor, since it installs the switch that SetLogLevel
            // changes.
            _dotNetUdpClient.ClassLogger = SetupLogger();
            
            // The controller events are hooked last, after the client is fully set up.
            CrestronEnvironment.SystemEventHandler += OnCrestronEnvironmentOnSystemEventHandler;
            CrestronEnvironment.ProgramStatusEventHandler += OnCrestronEnvironmentOnProgramStatusEventHandler;
        }

        public event EventHandler<StringEventArgs> DataReceived;
        private readonly object _dataReceivedLock = new object();
        /// <summary>
        /// Each payload is raised in 250-character pieces. For 600 characters the pieces are 0–249,
        /// 250–499 and 500–599, giving three events. An empty string still raises one empty event,
        /// because the loop tests its condition after the first pass. The lock keeps the pieces of
        /// one payload from interleaving with another's.
        /// </summary>
        private void DotNetUdpClientOnDataReceived(object sender, DataReceivedEventArgs receivedData)
        {
            lock (_dataReceivedLock)
            {
                const int splitSize = 250;
                var i = 0;
                do
                {
                    DataReceived?.Invoke(this, new StringEventArgs
                    {
                        Value = receivedData.String.Substring(i, Math.Min(splitSize, receivedData.String.Length - i))
                    });
                    i += splitSize;
                } while (i < receivedData.String.Length);
            }
        }

        public event EventHandler<UShortEventArgs> StatusChanged;

        private void DotNetUdpClientOnStatusChanged(object sender, StatusChangedEventArgs newStatus)
        {
            // 99 marks a code with no mapping; such codes raise no event.
            ushort myStatus = 99;
            switch (newStatus.Status)
            {
                case StatusCodes.AddressResolutionFailed:
                    myStatus = 0;
                    break;
                case StatusCodes.Connecting:
                    myStatus = 1;
                    break;
                case StatusCodes.Connected:
                    myStatus = 2;
                    break;
                case StatusCodes.Disconnected:
                    myStatus = 3;
                    break;
                case StatusCodes.ConfigurationIncomplete:
                    myStatus = 4;
                    break;
                case StatusCodes.NoClient:
                    myStatus = 5;
                    break;
                case StatusCodes.ConnectSucceeded:
                    myStatus = 6;
                    break;
                case StatusCodes.ConnectFailed:
                    myStatus = 7;
                    break;
                case StatusCodes.ConnectTimeOut:
                    myStatus = 8;
                    break;
                // ConnectError shares the value 3 with Disconnected.
                case StatusCodes.ConnectError:
                    myStatus = 3;
                    break;
                case StatusCodes.Disconnecting:
                    break;
                case StatusCodes.Listening:
                    break;
                case StatusCodes.ListenError:
                    break;
                case StatusCodes.AcceptConnection:
                    break;
                case StatusCodes.Unspecified:
                    break;
            }

            if (myStatus != 99)
                StatusChanged?.Invoke(this, new UShortEventArgs {Value = myStatus});
        }

        public event EventHandler<UShortEventArgs> ConnectionChanged;

        private void DotNetUdpClientOnConnectionChanged(object sender, ConnectionChangedEventArgs connection)
        {
            // Sends 1 when connected and 0 otherwise.
            ConnectionChanged?.Invoke(this, new UShortEventArgs {Value = (ushort) (connection.IsConnected ? 1 : 0)});
        }

        public void Connect()
        {
            _dotNetUdpClient.Connect();
        }

        public void Disconnect()
        {
            _dotNetUdpClient.Disconnect();
        }

        private readonly object _dataSendLock = new object();

        /// <summary>
        /// The lock lets only one caller hand a message to the client at a time.
        /// </summary>
        public void Send(string msg)
        {
            lock (_dataSendLock)
            {
                _dotNetUdpClient.Send(msg);
            }
        }
    }
}
