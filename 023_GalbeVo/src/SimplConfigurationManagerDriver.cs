/*
 * Exposes the configuration server to a SIMPL# program. Modules register parameters, start the web
 * server on a port, load saved values from disk and receive a ValueEvent for each of their
 * parameters that changes. The server, port, started flag and loaded-from-file flag are static, so
 * every instance shares one server. Only the first Start, and the first UpdateFromFile made after
 * the server has started, take effect. Start records addresses and launches a timer that keeps
 * calling Initialize until the server reports Started, and the server's ServerStarted event is
 * then relayed to each instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Timers;
using Crestron.SimplSharp;
using Serilog;
using Serilog.Core;
using Serilog.Crestron.Sinks;
using Serilog.Crestron.Sinks.CrestronConsole.Themes;
using Serilog.Events;
using Timer = System.Timers.Timer;

namespace GalbeVo;

public class SimplConfigurationManagerDriver
{
    private static WebServer? _server;
    private static int _port;
    private static bool _started;
    /// <summary>
    /// Number of timer ticks allowed before giving up; at the 5000 ms interval set in Start, that
    /// is about 100 seconds.
    /// </summary>
    private const int NO_ATTEMPTS = 20;
    private Timer? _startLoopTimer;
    private int _startAttempts;
    /// <summary>
    /// Set once the saved configuration has been loaded, so later UpdateFromFile calls on any
    /// instance are skipped.
    /// </summary>
    internal static bool _updatedFromFile;

    /// <summary>
    /// Accepts the numeric LogEventLevel values 0 (Verbose) to 5 (Fatal); for example, 3 sets
    /// Warning, and anything above 5 is ignored. Both loggers read this one switch, so the change
    /// applies to them at once.
    /// </summary>
    public void SetLogLevel(ushort level)
    {
        if (level > (ushort)LogEventLevel.Fatal) return;
        _loggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
    }

    /// <summary>
    /// Builds a console logger and an error-log logger over the shared level switch. It returns the
    /// error-log one on the server platform and the console one everywhere else.
    /// </summary>
    private static Logger SetupLogger()
    {
        var loggerConsole = new LoggerConfiguration()
            .MinimumLevel.ControlledBy(_loggingLevelSwitch)
            .WriteTo.CrestronConsole(LogEventLevel.Verbose,
                "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();
        var loggerError = new LoggerConfiguration()
            .MinimumLevel.ControlledBy(_loggingLevelSwitch)
            .WriteTo.CrestronErrorLog(LogEventLevel.Verbose,
                "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        return CrestronEnvironment.DevicePlatform == eDevicePlatform.Server ? loggerError : loggerConsole;
    }

    public event EventHandler<FieldUpdatedEventArgs>? ValueEvent;
    public event EventHandler<ServerStartedEventArgs>? ServerStarted;


    /// <summary>
    /// Declared before _driverLogger because static fields initialize in text order and SetupLogger
    /// reads this switch. The object initializer overrides the constructor argument, so logging
    /// starts at Warning.
    /// </summary>
    private static readonly LoggingLevelSwitch _loggingLevelSwitch = new(LogEventLevel.Information)
        { MinimumLevel = LogEventLevel.Warning };
    private static readonly ILogger _driverLogger = SetupLogger();

    /// <summary>
    /// Addresses reported in ServerStarted, filled by Start; the server itself is initialized with
    /// a single wildcard prefix.
    /// </summary>
    private readonly List<string> _urlPrefixes = [];
    /// <summary>
    /// Group and name pairs this instance registered; OnValueEvent forwards only events that match
    /// one of them.
    /// </summary>
    private List<RegisteredParameter> _registeredParameters = [];

    private static readonly object _startLock = new();
    private static readonly object _updateFromFileLock = new();

    public SimplConfigurationManagerDriver()
    {
        Log.Logger = _driverLogger;
        Log.Logger = _driverLogger.ForContext<SimplConfigurationManagerDriver>();
        Log.Information("Instantiating SimplConfigurationManagerDriver");
        // The driver's handlers are attached to the server here, so each instance receives every
        // server event and filters the events itself.
        _server = WebServer.Instance(_driverLogger);
        _server.ValueEvent += OnValueEvent;
        _server.ServerStarted += OnServerOnServerStarted;
    }

    /// <summary>
    /// Relays the server's start with its address, port, configuration file path and this
    /// instance's prefixes. The first registered parameter appears only in the log line, to tell
    /// modules apart.
    /// </summary>
    private void OnServerOnServerStarted(object? sender, EventArgs args)
    {
        // Server has been instantiated
        if (_server == null) return;

        // invoke a SimplSharp event

        if (_registeredParameters.Count == 0)
        {
            Log.Verbose("Sending Server started Event");
        }
        else
        {
            Log.Verbose("Sending Server started Event to module: [{Group}]:[{Name}] with [{parameters}] parameters",
                _registeredParameters[0].Group, _registeredParameters[0].Name, _registeredParameters.Count);
        }

        var eventArgs = new ServerStartedEventArgs
        {
            Uri = _server.Uri,
            Port = _port,
            FilePath = _server.FileManager?.FilePath ?? string.Empty,
            Prefixes = _urlPrefixes.ToArray()
        };
        ServerStarted?.Invoke(this, eventArgs);
    }

    /// <summary>
    /// Records the port and the addresses to report, then starts a timer that tries to bring up the
    /// server. Because _started is static, a second call on any instance only logs a warning, even
    /// if it asks for a different port.
    /// </summary>
    public void Start(int port)
    {
        if (_server == null) return;
        lock (_startLock)
        {
            // Server has already started or is starting
            if (_started)
            {
                /*
                 * If port is the same as _port do nothing, otherwise log a warning and warn the user
                 * that the stated port /request will be ignored
                 */
                var message = port == _port
                    ? $"Configuration Manager has already Started at port {_port}. Duplicate request will be ignored."
                    : $"Configuration Manager has already Started at port {_port}. Request for server at port {port} will be ignored.";

                ErrorLog.Warn(message);
                Log.Warning("{Message}", message);
                return;
            }

            // Get the IP address of the interface
            short adapterId;
            var numberOfInterfaces = InitialParametersClass.NumberOfEthernetInterfaces;
            Log.Verbose("Number of Ethernet Interfaces: {NumberOfEthernetInterfaces}", numberOfInterfaces);
            // A single interface means the LAN adapter is used; with more than one, the CS adapter
            // supplies the address and names instead.
            if (numberOfInterfaces == 1)
            {
                Log.Debug("Only one Ethernet Interface found. Using Ethernet LAN Adapter");
                adapterId =
                    CrestronEthernetHelper.GetAdapterdIdForSpecifiedAdapterType(EthernetAdapterType.EthernetLANAdapter);
            }
            else
            {
                Log.Debug("Multiple Ethernet Interfaces found. Using Ethernet CS Adapter");
                adapterId =
                    CrestronEthernetHelper.GetAdapterdIdForSpecifiedAdapterType(EthernetAdapterType.EthernetCSAdapter);
            }

            var ipAddress = CrestronEthernetHelper.GetEthernetParameter(
                CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_CURRENT_IP_ADDRESS,
                adapterId);
            var hostname =
                CrestronEthernetHelper.GetEthernetParameter(
                    CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_HOSTNAME, adapterId);
            var domainname = CrestronEthernetHelper.GetEthernetParameter(
                CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_DOMAIN_NAME,
                adapterId);

            _port = port;

            // For port 8080, each prefix ends in :8080/config/, with one built from the IP
            // address, one from the full host name and one from the bare host name.
            _urlPrefixes.Add($"http://{ipAddress}:{_port}/config/");
            _urlPrefixes.Add($"http://{hostname}.{domainname}:{_port}/config/");
            _urlPrefixes.Add($"http://{hostname}:{_port}/config/");

            Log.Information("Starting SimplConfigurationManagerDriver at port {Port} with URIs:", port);
            _urlPrefixes.ForEach(prefix => { Log.Information("---> {Prefix}", prefix); });

            // Start Timer Loop to attempt server connection
            _started = true;
            // _started is already set here, so a Start call made while the timer is still retrying
            // is also refused.
            _startLoopTimer = new Timer();
            _startLoopTimer.AutoReset = true;
            _startLoopTimer.Interval = 5000;
            _startLoopTimer.Elapsed += StartLoopTimerOnElapsed;
            _startLoopTimer.Start();
        }
    }

    /// <summary>
    /// Runs every 5 seconds until the server starts or the attempts run out. While the port is
    /// taken, ticks 1 to 20 just log and return. On tick 21 the timer stops whether or not the port
    /// is free, so Initialize is called at most 20 times.
    /// </summary>
    private void StartLoopTimerOnElapsed(object? sender, ElapsedEventArgs e)
    {
        _startAttempts++;

        // Every tick after the first is logged as a retry.
        if (_startAttempts > 1)
        {
            var msg = $"Retrying connection. Attempt: {_startAttempts}.";
            ErrorLog.Error(msg);
            Log.Error("{Message}", msg);
        }

        if (IsPortInUse(_port))
        {
            var msg = $"Port: [{_port}] is already in use. Waiting for port to be released.";
            ErrorLog.Error(msg);
            Log.Error("{Message}", msg);
            if (_startAttempts <= NO_ATTEMPTS) return;
        }

        if (_startAttempts > NO_ATTEMPTS)
        {
            const string msg = "Maximum Connection Attempts Reached. Configuration Server did not start";
            ErrorLog.Error(msg);
            Log.Fatal("{Message}", msg);
            _startLoopTimer?.Stop();
            return;
        }


        // On an unrecognised platform GetUserDirectory returns an empty string, and the path
        // becomes just the file name.
        var filePath = Path.Combine(GetUserDirectory(), "system_configuration.json");
        // Passes one wildcard prefix for the port, not the three addresses built in Start.
        _server?.Initialize([$"http://+:{_port}/config/"], filePath);

        // The server hasn't started yet; the timer keeps running and the next tick tries again.
        if (!(_server?.Started ?? false)) return;

        _startLoopTimer?.Stop();
        Log.Information("Configuration Manager started");
    }

    /// <summary>
    /// Checks only whether any active TCP listener on this machine uses that port.
    /// </summary>
    private static bool IsPortInUse(int port)
    {
        var activeTcpListeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
        return activeTcpListeners.Any(tcp => tcp.Port == port);
    }


    // Return the location of the current user program's space
    // if program is in slot 02 this directory will be
    // user/Slot02-<program id tag>
    private static string GetUserDirectory()
    {
        // Appliance paths include the slot and program ID tag, so programs in different slots keep
        // separate files. Server paths use the user folder directly. Any other platform gets an
        // empty string.
        switch (CrestronEnvironment.DevicePlatform)
        {
            case eDevicePlatform.Appliance:
            {
                // The :00 format pads the number to two digits; for example, 3 becomes Slot03.
                var fileName = $"Slot{InitialParametersClass.ApplicationNumber:00}";
                var directoryName = InitialParametersClass.ProgramIDTag;

                fileName = fileName + "-" + directoryName;

                return Path.Combine(Crestron.SimplSharp.CrestronIO.Directory.GetApplicationRootDirectory() +
                                    Crestron.SimplSharp.CrestronIO.Path.DirectorySeparatorChar,
                    "user", fileName);
            }

            case eDevicePlatform.Server:
            {
                const string directoryName = "user";
                return Crestron.SimplSharp.CrestronIO.Path.Combine(
                    Crestron.SimplSharp.CrestronIO.Directory.GetApplicationRootDirectory() +
                    Crestron.SimplSharp.CrestronIO.Path.DirectorySeparatorChar, directoryName);
            }
        }

        return "";
    }

    /// <summary>
    /// Records the pair for event filtering and passes the value to DataManager as the default.
    /// Each call adds to the list, so registering a pair twice adds it twice.
    /// </summary>
    public void RegisterParameter(string group, string name, string value)
    {
        if (_server == null) return;
        _registeredParameters.Add(new RegisteredParameter { Group = group, Name = name });

        _server.DataManager.RegisterParameter(group, name, value);
    }

    /// <summary>
    /// Loads the saved configuration once, after the server has started. With no file, the
    /// registered defaults are written out. Otherwise the file's values overwrite the registered
    /// ones, and the file is rewritten when anything changed or it named unknown parameters. Both
    /// paths then push all parameters through UpdateAllParameters.
    /// </summary>
    public void UpdateFromFile()
    {
        lock (_updateFromFileLock)
        {
            // Check Server has been started
            if (!(_server?.Started ?? false))
            {
                Log.Error("Server has not started. Cannot update from file");
                return;
            }

            // Check if Update from file has been done before
            if (_updatedFromFile)
            {
                Log.Warning("Boot up Update from file has already been performed. Skipping");
                return;
            }

            // Set before reading, so a failed read or parse still counts as the one load and is
            // not retried.
            _updatedFromFile = true;

            // Check file exists and create default file if it doesn't
            if (!_server.FileManager.FindFile())
            {
                Log.Debug("File not found. Creating new file with default parameters");
                var jsonString = _server.DataManager.SystemParameters().ToString();
                _server.FileManager.WriteStringToFile(jsonString);
                _server.UpdateAllParameters();
                return;
            }

            Log.Debug("Reading From Existing Configuration File");
            var newSystemRec = _server.FileManager.ReadStringFromFile();
            try
            {
                var newParameters = Parameters.FromString(newSystemRec);
                // True here also covers entries the program never registered, so the rewrite drops
                // them from the file.
                if (_server.DataManager.RestoreSystemParameters(newParameters))
                    _server.FileManager.WriteStringToFile(_server.DataManager.SystemParameters().ToString());
            }
            catch (Exception ex)
            {
                // An unparseable file is deleted and replaced by a fresh one built from the
                // parameters currently held.
                Log.Error("Error {Error} Serializing contents of file: {Contents} ", ex.Message, newSystemRec);
                _server.FileManager.DeleteFile();
                _server.FileManager.WriteStringToFile(_server.DataManager.SystemParameters().ToString());
            }

            _server.UpdateAllParameters();
        }
    }

    private void OnValueEvent(object? sender, FieldUpdatedEventArgs e)
    {
        // Check this module has registered that field and pass on the event
        if (!_registeredParameters.Exists(p => p.Group == e.Group && p.Name == e.Label)) return;

        // Handlers get a new args object, so changes they make don't reach other instances
        // handling the same server event.
        var newEventArgs = new FieldUpdatedEventArgs { Group = e.Group, Label = e.Label, Value = e.Value };
        ValueEvent?.Invoke(this, newEventArgs);
    }

    /// <summary>
    /// Group and name of one registered parameter, used only to match incoming events.
    /// </summary>
    private class RegisteredParameter
    {
        public string Group { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
