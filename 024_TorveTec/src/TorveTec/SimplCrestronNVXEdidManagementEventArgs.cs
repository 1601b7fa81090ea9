using System;

namespace TorveTec;


/// <summary>
/// Represents the event data for notifications about changes in device online status.
/// </summary>
public class DeviceOnlineEventArgs : EventArgs
{
    /// <summary>
    /// SIMPL+ takes a ushort online flag, so the bool overload turns the state into 1 or 0.
    /// </summary>
    internal DeviceOnlineEventArgs(ushort online)
    {
        Online = online;
    }

    internal DeviceOnlineEventArgs(bool online)
    {
        Online = online ? (ushort) 1 : (ushort) 0;
    }

    /// <summary>
    /// Represents the online status of a device.
    /// Indicates whether the device is currently online (1) or offline (0).
    /// </summary>
    public ushort Online { get; internal set; }

}


/// <summary>
/// Provides event data for EDID (Extended Display Identification Data) information,
/// including global EDID entries, number of global EDID entries, current global EDID,
/// number of inputs, and current EDIDs for each input.
/// </summary>
public class EdidInformationEventArgs : EventArgs
{
    /// <summary>
    /// Gets the list of available global EDID names.
    /// </summary>
    public string[] GlobalEdidEntries { get; private set; }

    /// <summary>
    /// Gets the total number of global EDID entries available.
    /// </summary>
    public ushort NumberOfGlobalEdidEntries => (ushort)GlobalEdidEntries.Length;

    /// <summary>
    /// Gets the name of the currently active global EDID.
    /// </summary>
    public string GlobalEdid { get; private set; }

    /// <summary>
    /// Gets an array of EDID names for each input, typically used for routing or display.
    /// </summary>
    public string[] InputCurrentEdid { get; private set; }

    /// <summary>
    /// Gets the total number of input ports.
    /// </summary>
    public ushort NumberOfInputs => (ushort)InputCurrentEdid.Length;

    /// <summary>
    /// Arrays are stored as passed, not copied; an empty input array means the input read failed or
    /// the device reported no inputs.
    /// </summary>
    internal EdidInformationEventArgs(string globalEdid, string[] globalEdidEntries, string[] inputsCurrentEdid)
    {
        GlobalEdid = globalEdid;
        GlobalEdidEntries = globalEdidEntries;
        InputCurrentEdid = inputsCurrentEdid;
    }
}


/// <summary>
/// Provides information about an NVX encoder, including device identification details,
/// EDID (Extended Display Identification Data) configuration,
/// available inputs/outputs, supported resolutions, and current signal status.
/// </summary>
public class NvxInformationEventArgs : EventArgs
{
    /// <summary>
    /// The system-assigned name of the NVX device.
    /// </summary>
    /// <remarks>
    /// This value can only be modified using administrative tools or setup software.
    /// </remarks>
    public string Name { get; internal set; } = "";

    /// <summary>
    /// The operational mode of the NVX device (TX or RX)
    /// </summary>
    public string Mode { get; internal set; } = "";

    /// <summary>
    /// The number of HDMI input ports.
    /// </summary>
    public ushort NumberOfHdmiInputPorts { get; internal set; }

    /// <summary>
    /// The number of DM input ports.
    /// </summary>
    public ushort NumberOfDmInputPorts { get; internal set; }
}


/// <summary>
/// Represents event data containing error information with a descriptive message.
/// </summary>
public class ErrorEventArgs : EventArgs
{
    internal ErrorEventArgs(string errorMessage)
    {
        ErrorMessage = errorMessage;
    }

    /// <summary>
    /// The detailed error message associated with the event.
    /// </summary>
    public string ErrorMessage { get; private set; } = "";
}
