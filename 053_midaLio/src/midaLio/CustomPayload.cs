using Newtonsoft.Json;

namespace midaLio
{
    /// <summary>The "customData" of a device in the cloud's device list: how to reach the panel locally.</summary>
    internal sealed class CustomPayload
    {
        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("mac")]
        public string Mac { get; set; }
    }
}
