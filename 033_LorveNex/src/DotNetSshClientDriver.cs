/*
 * Wraps the Dorrorel SSH client so SIMPL-style callers can drive it with plain strings and
 * ushorts. Property setters forward connection settings to the wrapped client. Its data, status
 * and connection events are re-raised as StringEventArgs or UShortEventArgs events. The
 * constructor subscribes to those events and gives the client a Serilog logger whose minimum level
 * is held by a shared LoggingLevelSwitch. It also hooks Crestron reboot and program-stop events so
 * they disconnect the client. SetLogLevel changes that switch later, so it depends on the
 * constructor having already run SetupLogger.
 */
using System;
using System.Net;
using Crestron.SimplSharp;
using Dorrorel_Core.Interfaces.Communications;
using Serilog;
using Serilog.Core;
using Serilog.Crestron;
using Serilog.Crestron.Sinks;
using Serilog.Crestron.Sinks.CrestronConsole.Themes;
using Serilog.Events;

namespace LorveNex
{
    // args
    public class StringEventArgs : EventArgs
    {
        public string Value { get; set; }
    }

    public class UShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }
    

    public class SimplSshClientDriver
    {
        
        #region Properties

        /// <summary>
        /// Assigned inside SetupLogger during construction; both candidate loggers are controlled
        /// by it, so changing its MinimumLevel retunes whichever logger the client received.
        /// </summary>
        private LoggingLevelSwitch _loggingLevelSwitch;
        
        public string IpAddress
        {
            get { return _dotNetSshClient.IpAddress; }
            set
            {
                // A parseable address is stored in its canonical text form; any other text is
                // treated as a hostname and handed to ResolveHostname, so the getter returns
                // whatever the client stores after resolution.
                if (IPAddress.TryParse(value, out var address))
                {
                    _dotNetSshClient.IpAddress = address.ToString();
                }
                else
                {
                    // It's a hostname
                    _dotNetSshClient.ResolveHostname(value);
                }
            }
        }

        public UInt16 Port
        {
            get { return _dotNetSshClient.Port; }
            set { _dotNetSshClient.Port = value; }
        }
        
        public string Username
        {
            get { return _dotNetSshClient.Username; }
            set { _dotNetSshClient.Username = value; }
        }

        public string Password
        {
            get { return _dotNetSshClient.Password; }
            set { _dotNetSshClient.Password = value; }
        }

        #endregion

        #region Members

        /// <summary>
        /// Created at field initialization so the client exists before the constructor body
        /// subscribes to its events.
        /// </summary>
        private readonly Dorrorel_DotNetSshClient.DotNetSshClient _dotNetSshClient =
            new Dorrorel_DotNetSshClient.DotNetSshClient(new DorrorelRemoteDeviceConfiguration.NetworkConfiguration());

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the DotNetClient to Simpl Bridge
        /// </summary>
        public SimplSshClientDriver()
        {
            //Register for events
            _dotNetSshClient.StatusChanged += DotNetSshClientOnStatusChanged;
            _dotNetSshClient.DataReceived += DotNetSshClientOnDataReceived;
            _dotNetSshClient.ConnectionChanged += DotNetSshClientOnConnectionChanged;
            // SetupLogger also assigns _loggingLevelSwitch, which SetLogLevel later relies on.
            _dotNetSshClient.ClassLogger = SetupLogger();

            // These async lambdas are async void handlers, so Crestron regains control at the
            // first await and does not wait for DisconnectAsync to finish.
            CrestronEnvironment.SystemEventHandler += async systemEventType =>
            {
                switch (systemEventType)
                {
                    case eSystemEventType.Rebooting:
                        await _dotNetSshClient.DisconnectAsync();
                        break;
                }
            };
            
            CrestronEnvironment.ProgramStatusEventHandler += async programStatusEventType
                =>
            {
                switch (programStatusEventType)
                {
                    case eProgramStatusEventType.Stopping:
                        await _dotNetSshClient.DisconnectAsync();
                        break;
                    // Pause and resume are accepted but do nothing.
                    case eProgramStatusEventType.Paused:
                        break;
                    case eProgramStatusEventType.Resumed:
                        break;
                }
            };
        }

        #endregion

        #region Eventing

        public event EventHandler<StringEventArgs> DataReceived;

        /// <summary>
        /// Data received 
        /// </summary>
        private void DotNetSshClientOnDataReceived(object m, DataReceivedEventArgs receivedData)
        {
            DataReceived?.Invoke(this,
                new StringEventArgs()
                {
                    Value = receivedData.String
                });
        }

        public event EventHandler<UShortEventArgs> StatusChanged;

        /// <summary>
        /// Update the status
        /// </summary>
        private void DotNetSshClientOnStatusChanged(object m, StatusChangedEventArgs newStatus)
        {
            // 99 is a sentinel for "raise nothing"; cases that leave it unchanged produce no
            // StatusChanged event.
            ushort status = 99;

            switch (newStatus.Status)
            {
                case StatusCodes.Other:
                    status = 0;
                    break;
                case StatusCodes.Connected:
                    status = 1;
                    break;
                case StatusCodes.Connecting:
                    status = 2;
                    break;
                case StatusCodes.Disconnected:
                    status = 3;
                    break;
                case StatusCodes.Lost:
                    status = 4;
                    break;
                case StatusCodes.Timeout:
                    status = 5;
                    break;
                case StatusCodes.BadHost:
                    status = 6;
                    break;
                case StatusCodes.NoHost:
                    status = 7;
                    break;
                case StatusCodes.BadApplication:
                    status = 8;
                    break;
                case StatusCodes.Fail:
                    // Fail is reported with the same code as Disconnected, so listeners cannot
                    // tell the two apart.
                    status = 3;
                    break;
                // These states are deliberately swallowed: status stays 99 and no event fires.
                case StatusCodes.Disconnecting:
                case StatusCodes.Standby:
                case StatusCodes.Idle:
                case StatusCodes.Busy:
                case StatusCodes.Ready:
                    break;
                default:
                    // An unlisted status value throws here, inside the wrapped client's event
                    // invocation.
                    throw new ArgumentOutOfRangeException();
            }

            if (status != 99)
                StatusChanged?.Invoke(this, new UShortEventArgs() {Value = status});
        }
        
        public event EventHandler<UShortEventArgs> ConnectionChanged;

        /// <summary>
        /// Update the connection status
        /// </summary>
        private void DotNetSshClientOnConnectionChanged(object m, ConnectionChangedEventArgs connection)
        {
            // Collapses the boolean to a SIMPL-friendly number: connected gives 1, disconnected
            // gives 0.
            ConnectionChanged?.Invoke(this,
                new UShortEventArgs { Value = (ushort)(connection.IsConnected ? 1 : 0) });
        }

        #endregion

        #region Methods 

        public void Connect()
        {
            _dotNetSshClient.Connect();
        }

        public void Disconnect()
        {
            _dotNetSshClient.Disconnect();
        }

        public void Send(string msg)
        {
            _dotNetSshClient.Send(msg);
        }

        #endregion
        
        
        #region Logger
        public void SetLogLevel(ushort level)
        {
            // Serilog levels run from Verbose (0) to Fatal (5), so 6 or above is ignored and the
            // current level is kept; for example, 3 selects Warning.
            if (level > (ushort)LogEventLevel.Fatal) return;
        
            _loggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
        }

        private Logger SetupLogger()
        {
            // Create logging level switch, and set default level
            _loggingLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information)
            {
                MinimumLevel = LogEventLevel.Error
            };

            // Create console logger as verbose
            var consoleLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronConsole(LogEventLevel.Verbose,
                    "Class [{SourceContext} - {Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            // Create error logger
            var errorLogger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_loggingLevelSwitch)
                .WriteTo.CrestronErrorLog(LogEventLevel.Verbose,
                "Class [{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            // Return the correct logger depending on the type of Crestron
            return CrestronEnvironment.DevicePlatform == eDevicePlatform.Server
                ? errorLogger
                : consoleLogger;
        }


        
        #endregion
    }
}
