/*
 * Maps the JSON of a panel's local state onto nested objects through Newtonsoft attributes. A key
 * that is missing from the JSON leaves its property at the default, which is null for the nested
 * objects.
 */
using Newtonsoft.Json;

namespace midaLio
{
    /// <summary>
    /// A panel's state as its local API returns it (GET /api/v1/&lt;token&gt;).
    /// </summary>
    internal sealed class PanelStatus
    {
        [JsonProperty("serialNo")]
        public string SerialNo { get; set; }

        [JsonProperty("manufacturer")]
        public string Manufacturer { get; set; }

        [JsonProperty("model")]
        public string Model { get; set; }

        [JsonProperty("state")]
        public PanelState State { get; set; }

        [JsonProperty("effects")]
        public PanelEffects Effects { get; set; }

        internal sealed class PanelState
        {
            /// <summary>
            /// The panel reports power as an object with a "value" field, not as a bare boolean.
            /// </summary>
            [JsonProperty("on")]
            public PowerValue Power { get; set; }

            [JsonProperty("brightness")]
            public RangedValue Brightness { get; set; }

            [JsonProperty("hue")]
            public RangedValue Hue { get; set; }

            [JsonProperty("sat")]
            public RangedValue Saturation { get; set; }

            /// <summary>
            /// "ct" is the colour temperature. Like brightness, hue and "sat", it is an object that
            /// carries the current value with its own min and max.
            /// </summary>
            [JsonProperty("ct")]
            public RangedValue ColourTemperature { get; set; }
        }

        internal sealed class PowerValue
        {
            [JsonProperty("value")]
            public bool Value { get; set; }
        }

        internal sealed class RangedValue
        {
            /// <summary>
            /// Min and Max are the range the panel reports alongside the value, so a caller can
            /// scale or clamp against them.
            /// </summary>
            [JsonProperty("value")]
            public int Value { get; set; }

            [JsonProperty("min")]
            public int Min { get; set; }

            [JsonProperty("max")]
            public int Max { get; set; }
        }

        internal sealed class PanelEffects
        {
            /// <summary>
            /// "select" is the name of the active effect; effectsList holds the names the panel can
            /// switch to.
            /// </summary>
            [JsonProperty("select")]
            public string Current { get; set; }

            [JsonProperty("effectsList")]
            public string[] List { get; set; }
        }
    }
}
