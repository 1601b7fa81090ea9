using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Crestron.SimplSharp;
using Dorrorel_NvxEdidManagement;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Crestron.Sinks;

namespace TorveTec;

/// <summary>
/// Wraps an NvxEdidManagement client for SIMPL+ use: every public request opens its own connection,
/// works in the background and reports back only through the events below.
/// </summary>
public class SimplCrestronNvxEdidManagement
{
    private readonly NvxEdidManagement _nvxEdidManager;
    /// <summary>
    /// The initial level passed to the constructor is overridden by the initializer, so only Error
    /// and Fatal are logged until SetLogLevel is called.
    /// </summary>
    private readonly LoggingLevelSwitch _loggingLevelSwitch = new(LogEventLevel.Information) { MinimumLevel = LogEventLevel.Error };
    private ushort _inputPorts;
    private ushort _outputPorts;
    private readonly List<EdidEntry> _edidEntries = [];
    // Requests share the client and the EDID list, so each one starts only when the one before it has ended.
    private readonly object _requestLock = new();
    private Task _lastRequest = Task.CompletedTask;

    [AllowNull]
    public string IpAddress { get; set; } = string.Empty;
    [AllowNull]
    public string UserName { get; set; } = string.Empty;
    [AllowNull]
    public string Password { get; set; } = string.Empty;

    public SimplCrestronNvxEdidManagement()
    {
        var logger = SetupLogger();

        _nvxEdidManager = new NvxEdidManagement();
        _nvxEdidManager.ClassLogger = logger;

        CrestronEnvironment.EthernetEventHandler += CrestronEnvironmentOnEthernetEventHandler;
        CrestronEnvironment.SystemEventHandler += CrestronEnvironmentOnSystemEventHandler;
        CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironmentOnProgramStatusEventHandler;
    }

    private void CrestronEnvironmentOnProgramStatusEventHandler(eProgramStatusEventType programeventtype)
    {
        switch (programeventtype)
        {
            case eProgramStatusEventType.Paused:
                break;
            case eProgramStatusEventType.Resumed:
                break;
            case eProgramStatusEventType.Stopping:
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
            case eSystemEventType.DeviceInitialized:
                break;
            case eSystemEventType.DeviceOnline:
                break;
        }
    }

    private void CrestronEnvironmentOnEthernetEventHandler(EthernetEventArgs etherneteventargs)
    {
        switch (etherneteventargs.EthernetEventType)
        {
            // Determine the event type Link Up or Link Down
            case eEthernetEventType.LinkDown:
                break;
        }
    }

    /// <summary>
    /// Sets the log level.
    /// </summary>
    /// <param name="level">Logging severity level. 0 = Verbose, 1 = Debug, 2 = Information, 3 = Warning, 4 = Error, 5 = Fatal.</param>
    public void SetLogLevel(ushort level)
    {
        // Values above 5 lie outside LogEventLevel and are ignored, leaving the current level
        // unchanged.
        if (level > (ushort)LogEventLevel.Fatal)
            return;
        _loggingLevelSwitch.MinimumLevel = (LogEventLevel)level;
    }

    private Logger SetupLogger()
    {
        var consoleLogger = new LoggerConfiguration()
            .MinimumLevel.ControlledBy(_loggingLevelSwitch)
            .WriteTo.CrestronConsole(LogEventLevel.Verbose, "[{SourceContext} - {Timestamp:HH:mm:ss:fff} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        var errorLogLogger = new LoggerConfiguration()
            .MinimumLevel.ControlledBy(_loggingLevelSwitch)
            .WriteTo.CrestronErrorLog(LogEventLevel.Verbose, "[{SourceContext} - {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        // Both loggers share one level switch, so SetLogLevel affects whichever one is returned:
        // the error log on a server platform, the console everywhere else.
        return CrestronEnvironment.DevicePlatform == eDevicePlatform.Server ? errorLogLogger : consoleLogger;
    }

    public event EventHandler<EdidInformationEventArgs>? EdidInformationReport;
    public event EventHandler<ErrorEventArgs>? ErrorTriggered;
    public event EventHandler<NvxInformationEventArgs>? NvxInformationReport;
    public event EventHandler<DeviceOnlineEventArgs>? DeviceOnlineChanged;

    public bool DeviceOnline { get; internal set; }
    /// <summary>
    /// On success or failure DeviceOnline is set and DeviceOnlineChanged raised, so a listener sees
    /// the state of every attempt; a failure is also reported through ErrorTriggered and never
    /// thrown.
    /// </summary>
    private async Task ConnectToDeviceAsync()
    {
        try
        {
            await _nvxEdidManager.ConnectAsync(IpAddress, UserName, Password);
            DeviceOnline = true;
            DeviceOnlineChanged?.Invoke(this, new DeviceOnlineEventArgs(DeviceOnline));
        }
        catch (Exception ex)
        {
            DeviceOnline = false;
            DeviceOnlineChanged?.Invoke(this, new DeviceOnlineEventArgs(DeviceOnline));
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Connection failed: {ex.Message}."));
        }
    }

    /// <summary>
    /// If the disconnect throws, DeviceOnline keeps its previous value and only an error is raised.
    /// </summary>
    private async Task DisconnectToDeviceAsync()
    {
        try
        {
            await _nvxEdidManager.DisconnectAsync();
            DeviceOnline = false;
            DeviceOnlineChanged?.Invoke(this, new DeviceOnlineEventArgs(DeviceOnline));
        }
        catch (Exception ex)
        {
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Disconnection failed: {ex.Message}."));
        }
    }

    private async Task GetDeviceInformation()
    {
        // Depends on ConnectToDeviceAsync running first; when the connection failed nothing is
        // queried and the port counts keep their last values.
        if (!DeviceOnline)
            return;

        try
        {
            // Get Device Information
            var nvxInfo = await _nvxEdidManager.GetDeviceInformationAsync();
            var nvxSpecific = await _nvxEdidManager.GetDeviceSpecificAsync();
            //Get device port capabilities
            var portCapabilities = await _nvxEdidManager.GetDeviceCapabilitiesAsync();
            // Input and output counts both include NumberOfDmOutputs; for example 1 HDMI input, 1
            // DM output and 1 HDMI output give 2 inputs and 2 outputs.
            _inputPorts = (ushort)(portCapabilities!.PortConfig.NumberOfHdmiInputs + portCapabilities.PortConfig.NumberOfDmOutputs);
            _outputPorts = (ushort)(portCapabilities.PortConfig.NumberOfDmOutputs + portCapabilities.PortConfig.NumberOfHdmiOutputs);

            NvxInformationReport?.Invoke(this, new NvxInformationEventArgs
            {
                Name = nvxInfo!.Name,
                Mode = nvxSpecific!.DeviceMode,
                NumberOfHdmiInputPorts = portCapabilities.PortConfig.NumberOfHdmiInputs,
                NumberOfDmInputPorts = portCapabilities.PortConfig.NumberOfDmOutputs
            });
        }
        catch (Exception ex)
        {
            // Any query failure here, including a null result hitting the null-forgiving
            // operators, is treated as the device going offline, which also stops
            // GetEdidInformation from running.
            DeviceOnline = false;
            DeviceOnlineChanged?.Invoke(this, new DeviceOnlineEventArgs(DeviceOnline));
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Error getting Device Information: {ex.Message}."));
        }
    }

    private async Task GetEdidInformation()
    {
        if (!DeviceOnline)
            return;

        Dorrorel_NvxEdidManagement.Models.EdidManagement? nvxEdidTable = null;
        Dorrorel_NvxEdidManagement.Models.GlobalConfig? nvxGlobalConfig = null;
        IReadOnlyList<Dorrorel_NvxEdidManagement.Models.Input>? nvxInputConfig = null;

        // Each read runs through ExecuteGetEdid, so a failing read is reported and leaves its
        // variable null while the other reads still run.
        await ExecuteGetEdid(async () =>
        {
            // Get list entries from the device table
            nvxEdidTable = await _nvxEdidManager.GetEdidManagementAsync();
        });

        // This command will only execute if AV Encoder or AV Decoder mode is set on the device - check the devise mode first.
        if (_inputPorts > 1)
        {
            // The global configuration is read only when the device has more than one input;
            // otherwise the reported global EDID is an empty string.
            await ExecuteGetEdid(async () =>
            {
                // This command will only execute if AV Encoder or AV Decoder mode is set on the device - check the devise mode first.
                nvxGlobalConfig = await _nvxEdidManager.GetGlobalConfigurationAsync();
            });
        }

        await ExecuteGetEdid(async () =>
        {
            // Get input ports information
            nvxInputConfig = await _nvxEdidManager.GetInputsAsync();
        });

        // Populate the EDID list in the device's table
        if (nvxEdidTable != null)
        {
            // The cached list is rebuilt only when the table read succeeds; if it fails, the
            // previous entries are kept and still used for name lookups.
            _edidEntries.Clear();

            // Copy global type EDIDs
            if (nvxEdidTable.CopyEdidList != null)
            {
                foreach (var entry in nvxEdidTable.CopyEdidList.Values)
                {
                    if (entry.Name == null) continue;
                    // Type records the table each entry came from and is passed back to the device
                    // when an EDID is applied, so the label must match what the API expects.
                    _edidEntries.Add(new EdidEntry { Name = entry.Name, Type = "Copy" });
                }
            }

            // Factory EDIDs
            if (nvxEdidTable.SystemEdidList != null)
            {
                foreach (var entry in nvxEdidTable.SystemEdidList.Values)
                {
                    if (entry.Name == null) continue;
                    _edidEntries.Add(new EdidEntry { Name = entry.Name, Type = "System" });
                }
            }

            // Custom global type EDIDs
            if (nvxEdidTable.CustomEdidList != null)
            {
                foreach (var entry in nvxEdidTable.CustomEdidList.Values)
                {
                    if (entry.Name == null) continue;
                    _edidEntries.Add(new EdidEntry { Name = entry.Name, Type = "Custom" });
                }
            }
        }

        // Get Current Input Port EDIDs
        var inputsCurrentEdid = Array.Empty<string>();
        if (nvxInputConfig != null)
        {
            // Only the first port of each input is read, giving one entry per input in device
            // order.
            inputsCurrentEdid = nvxInputConfig.Select(i => i.Ports![0].Edid.CurrentEdid).ToArray();
        }

        // Get Global EDID
        var globalEdidName = string.Empty;
        if (nvxGlobalConfig != null)
        {
            globalEdidName = nvxGlobalConfig.GlobalEdid;
        }

        // Names are reported without their type, so a name found in more than one table is listed
        // more than once.
        EdidInformationReport?.Invoke(this, new EdidInformationEventArgs(globalEdidName, _edidEntries.Select(e => e.Name).ToArray(), inputsCurrentEdid));
    }

    /// <summary>
    /// Initiates the process to retrieve NVX device information and its associated EDID details from the connected device.
    /// </summary>
    public void GetInformation()
    {
        RunRequest(async () =>
        {
            // Connect
            await ConnectToDeviceAsync();
            // Get Device Information
            await GetDeviceInformation();
            // Get EDID Information
            await GetEdidInformation();
            // Disconnect
            await DisconnectToDeviceAsync();
        });
    }


    /// <summary>
    /// Sets the global Extended Display Identification Data (EDID) for the device.
    /// This method exduted asynchronously and ensures proper device connection and state management
    /// during the operation.
    /// </summary>
    /// <param name="edidName">Name of the EDID to be set.</param>
    public void SetGlobalEdid(string edidName)
    {
        // Runs in the background and returns at once; a mismatch or failure reaches the caller
        // only through ErrorTriggered.
        RunRequest(async () =>
        {
            // Connect
            await ConnectToDeviceAsync();
            // Get Device Information
            await GetDeviceInformation();
            // Get EDID Information
            await GetEdidInformation();
            // Find EDID entry
            var edidEntry = _edidEntries.Find(e => e.Name == edidName) ?? new EdidEntry();
            if (string.IsNullOrWhiteSpace(edidEntry.Name))
            {
                ErrorTriggered?.Invoke(this, new ErrorEventArgs("EDID '" + edidName + "' does not exist in the device's EDID table."));
                // This return skips DisconnectToDeviceAsync, so the session is left open.
                return;
            }

            // Set global EDID
            await ExecuteSetEdid(async () =>
            {
                await _nvxEdidManager.SetGlobalEdidAsync(edidEntry.Name, edidEntry.Type);
            });
            // Get information
            await GetEdidInformation();
            // Disconnect
            await DisconnectToDeviceAsync();
        });
    }

    /// <summary>
    /// Sets the current EDID for a specified input port on the device.
    /// Ensures the device connection is established, validates input parameters,
    /// applies the EDID setting, and retrieves updated information.
    /// </summary>
    /// <param name="inputPort">Device Input Port.</param>
    /// <param name="edidName">Name of the EDID to be applied.</param>
    public void SetInputEdid(int inputPort, string edidName)
    {
        RunRequest(async () =>
        {
            // Connect
            await ConnectToDeviceAsync();
            // Get Device Information
            await GetDeviceInformation();
            // Get EDID Information
            await GetEdidInformation();
            // Find EDID entry
            var edidEntry = _edidEntries.Find(e => e.Name == edidName) ?? new EdidEntry();
            if (string.IsNullOrWhiteSpace(edidEntry.Name))
            {
                ErrorTriggered?.Invoke(this, new ErrorEventArgs("EDID '" + edidName + "' does not exist in the device's EDID table."));
                return;
            }

            // inputPort is 1-based and only its upper bound is checked here; 0 or a negative value
            // passes through, becoming -1 or less after the shift below.
            if (inputPort > _inputPorts)
            {
                ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Input Port '{inputPort}' is out of range. Select Input port between 1 and {_inputPorts}."));
                return;
            }

            // Set EDID
            await ExecuteSetEdid(async () =>
            {
                // Need to zero base the port number for the API
                await _nvxEdidManager.ApplyEdidAsync(inputPort - 1, 0, edidEntry.Name, edidEntry.Type);
            });

            // Get information
            await GetEdidInformation();
            // Disconnect
            await DisconnectToDeviceAsync();
        });
    }

    private void RunRequest(Func<Task> request)
    {
        lock (_requestLock)
            _lastRequest = _lastRequest.ContinueWith(_ => request(), TaskScheduler.Default).Unwrap();
    }

    /// <summary>
    /// Gathers the read failures into ErrorTriggered so that one failing call does not abort the
    /// sequence that follows.
    /// </summary>
    private async Task ExecuteGetEdid(Func<Task> action)
    {
        try
        {
            await action?.Invoke()!;
        }
        catch (InvalidOperationException ex)
        {
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Device not online: {ex.Message}"));
        }
        catch (HttpRequestException ex)
        {
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"HTTP Request failed: {ex.Message}"));
        }
        catch (Exception ex)
        {
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Error trying to get EDID: {ex.Message}"));
        }
    }

    private async Task ExecuteSetEdid(Func<Task> action)
    {
        try
        {
            await action?.Invoke()!;
        }
        catch (ArgumentNullException)
        {
            // Reported with a fixed message; the exception text is not passed on.
            ErrorTriggered?.Invoke(this, new ErrorEventArgs("EDID entry is empty"));
        }
        catch (InvalidOperationException ex)
        {
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Device not online: {ex.Message}"));
        }
        catch (Exception ex)
        {
            ErrorTriggered?.Invoke(this, new ErrorEventArgs($"Error trying to set EDID: {ex.Message}"));
        }
    }

}
