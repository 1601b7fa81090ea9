/*
 * Gives the shapes that the device's JSON answers are read into, keeping only the members that are
 * read. Members of the JSON that have no property here are skipped by the deserialiser.
 */
using System.Collections.Generic;

namespace Dorrorel_NvxEdidManagement.Models
{
    // The device's JSON objects (under "Device"), with the members that are read.
    public class DeviceInfo
    {
        /// <summary>
        /// Strings default to "" and nested objects to new instances, so a member missing from the
        /// JSON still leaves a usable value.
        /// </summary>
        public string Name { get; set; } = "";
    }

    public class DeviceSpecific
    {
        public string DeviceMode { get; set; } = "";
    }

    public class DeviceCapabilities
    {
        public PortConfig PortConfig { get; set; } = new PortConfig();
    }

    public class PortConfig
    {
        public ushort NumberOfHdmiInputs { get; set; }
        public ushort NumberOfDmOutputs { get; set; }
        public ushort NumberOfHdmiOutputs { get; set; }
    }

    /// <summary>The device's EDID tables, each keyed by its entry id.</summary>
    public class EdidManagement
    {
        /// <summary>
        /// These tables stay null when the device's answer lacks them, so callers must check before
        /// reading them.
        /// </summary>
        public IDictionary<string, EdidListEntry>? CopyEdidList { get; set; }
        public IDictionary<string, EdidListEntry>? SystemEdidList { get; set; }
        public IDictionary<string, EdidListEntry>? CustomEdidList { get; set; }
    }

    public class EdidListEntry
    {
        public string? Name { get; set; }
    }

    public class GlobalConfig
    {
        public string GlobalEdid { get; set; } = "";
    }

    public class Input
    {
        /// <summary>
        /// null when the input's JSON has no Ports member.
        /// </summary>
        public List<InputPort>? Ports { get; set; }
    }

    public class InputPort
    {
        public Edid Edid { get; set; } = new Edid();
    }

    public class Edid
    {
        public string CurrentEdid { get; set; } = "";
    }
}
