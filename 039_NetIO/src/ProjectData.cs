/*
 * Defines the shapes Newtonsoft.Json fills from the device's JSON reply, with one class per JSON
 * object or array element. Each JsonProperty attribute ties a property to its exact JSON key, so a
 * C# name can differ from its key, as Mac does for MAC and OemId for OemID. PDU is the root.
 * NetIODriver reads Agent for identity and counts, GlobalMeasure for totals, and Outputs and
 * Inputs by position. Pab, Watchdogs and Rules are decoded but never read by NetIODriver.
 */
using System;

namespace NetIO
{
    /// <summary>
    /// A key missing from the reply leaves its property at null or zero instead of failing the
    /// whole decode.
    /// </summary>
    public class PDU
    {
        [Newtonsoft.Json.JsonProperty("Agent")]
        public Agent Agent { get; set; }

        [Newtonsoft.Json.JsonProperty("GlobalMeasure")]
        public GlobalMeasure GlobalMeasure { get; set; }

        [Newtonsoft.Json.JsonProperty("Outputs")]
        public Output[] Outputs { get; set; }

        [Newtonsoft.Json.JsonProperty("Inputs")]
        public Input[] Inputs { get; set; }

        [Newtonsoft.Json.JsonProperty("PAB")]
        public Pab[] Pab { get; set; }

        [Newtonsoft.Json.JsonProperty("Watchdogs")]
        public Watchdog[] Watchdogs { get; set; }

        [Newtonsoft.Json.JsonProperty("Rules")]
        public Rule[] Rules { get; set; }
    }

    /// <summary>
    /// Identity fields are text, except Uptime and the two counts.
    /// </summary>
    public class Agent
    {
        [Newtonsoft.Json.JsonProperty("Model")]
        public string Model { get; set; }

        [Newtonsoft.Json.JsonProperty("DeviceName")]
        public string DeviceName { get; set; }

        [Newtonsoft.Json.JsonProperty("MAC")]
        public string Mac { get; set; }

        [Newtonsoft.Json.JsonProperty("SerialNumber")]
        public string SerialNumber { get; set; }

        [Newtonsoft.Json.JsonProperty("JSONVer")]
        public string JsonVer { get; set; }

        [Newtonsoft.Json.JsonProperty("Time")]
        public string Time { get; set; }

        /// <summary>
        /// Kept as the raw long; GetDeviceUptime only converts it to text.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Uptime")]
        public long Uptime { get; set; }

        [Newtonsoft.Json.JsonProperty("Version")]
        public string Version { get; set; }

        [Newtonsoft.Json.JsonProperty("OemID")]
        public string OemId { get; set; }

        [Newtonsoft.Json.JsonProperty("VendorID")]
        public string VendorId { get; set; }

        /// <summary>
        /// NumOutputs and NumInputs bound every position the driver reads from Outputs and Inputs.
        /// If one exceeds its array length in the same reply, indexing past the end throws.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("NumOutputs")]
        public ushort NumOutputs { get; set; }

        [Newtonsoft.Json.JsonProperty("NumInputs")]
        public ushort NumInputs { get; set; }
    }

    public class GlobalMeasure
    {
        [Newtonsoft.Json.JsonProperty("Voltage")]
        public string Voltage { get; set; }

        /// <summary>
        /// An unsigned 16-bit value, so the reply must hold 0 to 65535 here or the whole decode
        /// fails.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TotalCurrent")]
        public ushort TotalCurrent { get; set; }

        /// <summary>
        /// Power factors are doubles; phases, energies and the total load are longs.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("OverallPowerFactor")]
        public double OverallPowerFactor { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalPowerFactor")]
        public double TotalPowerFactor { get; set; }

        [Newtonsoft.Json.JsonProperty("OverallPhase")]
        public long OverallPhase { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalPhase")]
        public long TotalPhase { get; set; }

        [Newtonsoft.Json.JsonProperty("Frequency")]
        public string Frequency { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalEnergy")]
        public string TotalEnergy { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalReverseEnergy")]
        public long TotalReverseEnergy { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalEnergyNR")]
        public long TotalEnergyNr { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalReverseEnergyNR")]
        public long TotalReverseEnergyNr { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalLoad")]
        public long TotalLoad { get; set; }

        [Newtonsoft.Json.JsonProperty("EnergyStart")]
        public string EnergyStart { get; set; }
    }

    /// <summary>
    /// The driver reads inputs by array position, not by Id.
    /// </summary>
    public class Input
    {
        [Newtonsoft.Json.JsonProperty("ID")]
        public ushort Id { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("State")]
        public ushort State { get; set; }

        /// <summary>
        /// The only int here; GetInputCount returns it unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("S0Counter")]
        public int S0Counter { get; set; }

        /// <summary>
        /// Both temperatures are ushort, so only values from 0 to 65535 fit.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TempertureC")]
        public ushort TempertureC { get; set; }

        [Newtonsoft.Json.JsonProperty("TemperatureF")]
        public ushort TemperatureF { get; set; }
    }

    /// <summary>
    /// One switchable outlet. The energy counters and the phase, which can be negative, are long and
    /// the power factor a double; the other numeric fields are ushort, so a value outside 0..65535
    /// there makes the whole PDU fail to deserialize.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// The ID the POST methods send. GetOutput getters ignore it and index the array by
        /// position.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ID")]
        public ushort Id { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("State")]
        public ushort State { get; set; }

        /// <summary>
        /// Decoded from replies; the driver writes Action only inside the JSON bodies it builds.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Action")]
        public ushort Action { get; set; }

        [Newtonsoft.Json.JsonProperty("Delay")]
        public ushort Delay { get; set; }

        [Newtonsoft.Json.JsonProperty("Current")]
        public ushort Current { get; set; }

        [Newtonsoft.Json.JsonProperty("PowerFactor")]
        public double PowerFactor { get; set; }

        [Newtonsoft.Json.JsonProperty("Phase")]
        public long Phase { get; set; }

        [Newtonsoft.Json.JsonProperty("Energy")]
        public long Energy { get; set; }

        [Newtonsoft.Json.JsonProperty("ReverseEnergy")]
        public long ReverseEnergy { get; set; }

        [Newtonsoft.Json.JsonProperty("EnergyNR")]
        public long EnergyNr { get; set; }

        [Newtonsoft.Json.JsonProperty("ReverseEnergyNR")]
        public long ReverseEnergyNr { get; set; }

        /// <summary>
        /// GetOutputLoad turns Load into text, as GetOutputCurrent does with Current.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Load")]
        public ushort Load { get; set; }

        [Newtonsoft.Json.JsonProperty("EnergyStart")]
        public string EnergyStart { get; set; }
    }

    /// <summary>
    /// Decoded with the rest of the reply but not read by NetIODriver.
    /// </summary>
    public class Pab
    {
        [Newtonsoft.Json.JsonProperty("Type")]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("Enabled")]
        public bool Enabled { get; set; }

        [Newtonsoft.Json.JsonProperty("In")]
        public bool In { get; set; }
    }

    /// <summary>
    /// Decoded only; NetIODriver does not read rules.
    /// </summary>
    public class Rule
    {
        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("Enabled")]
        public bool Enabled { get; set; }

        [Newtonsoft.Json.JsonProperty("Result")]
        public string Result { get; set; }
    }

    /// <summary>
    /// Decoded only; NetIODriver does not read watchdogs.
    /// </summary>
    public class Watchdog
    {
        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("Enabled")]
        public bool Enabled { get; set; }

        [Newtonsoft.Json.JsonProperty("Fail")]
        public bool Fail { get; set; }

        [Newtonsoft.Json.JsonProperty("LastStatus")]
        public bool LastStatus { get; set; }

        /// <summary>
        /// Kept as the raw long from the reply, with no conversion to a date.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Timestamp")]
        public long Timestamp { get; set; }
    }
}
