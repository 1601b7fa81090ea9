/*
 * Plain Newtonsoft.Json data holder for a device's colour capabilities. The JsonProperty
 * attributes fix the JSON key names, so renaming the C# properties leaves the wire format
 * unchanged. A key missing from the JSON leaves false or null.
 */
namespace midaLio {
	internal sealed class DeviceAttributes {
		private bool commandOnlyColorSetting;

		private string colorModel;

		private KelvinRange colorTemperatureRange;

		[global::Newtonsoft.Json.JsonProperty("commandOnlyColorSetting")]
		public bool CommandOnlyColorSetting {
			get {
				return commandOnlyColorSetting;
			}
			set {
				commandOnlyColorSetting = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("colorModel")]
		public string ColorModel {
			get {
				return colorModel;
			}
			set {
				colorModel = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("colorTemperatureRange")]
		public KelvinRange ColorTemperatureRange {
			get {
				return colorTemperatureRange;
			}
			set {
				colorTemperatureRange = value;
			}
		}
	}
}
