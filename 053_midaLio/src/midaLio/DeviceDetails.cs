using Newtonsoft.Json;

namespace midaLio
{
    /// <summary>The "deviceInfo" of a device in the cloud's device list.</summary>
    internal sealed class DeviceDetails
    {
        [JsonProperty("manufacturer")]
        public string Manufacturer { get; set; }

        [JsonProperty("model")]
        public string Model { get; set; }
    }
}
