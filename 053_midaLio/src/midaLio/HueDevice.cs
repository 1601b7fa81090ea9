/*
 * JSON model of one device record, read and written with Newtonsoft.Json. Each JsonProperty
 * attribute fixes its key, so the C# property names can change without altering the JSON. Nested
 * objects are carried by DeviceIdentity, DeviceDetails, DeviceAttributes, DeviceNameInfo and
 * CustomPayload, and DeviceAttributes in turn holds the KelvinRange for colour temperature.
 * Properties are plain get and set with no checks, so keys missing from the JSON leave null, or
 * false for WillReportState.
 */
namespace midaLio {
	internal sealed class HueDevice {
		private string id;

		private string type;

		private string structureHint;

		private DeviceIdentity[] otherDeviceIds;

		private bool willReportState;

		private DeviceDetails deviceInfo;

		private DeviceAttributes attributes;

		private string[] traits;

		private DeviceNameInfo name;

		private CustomPayload customData;

		[global::Newtonsoft.Json.JsonProperty("id")]
		public string Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("type")]
		public string Type {
			get {
				return type;
			}
			set {
				type = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("structureHint")]
		public string StructureHint {
			get {
				return structureHint;
			}
			set {
				structureHint = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("otherDeviceIds")]
		public DeviceIdentity[] OtherDeviceIds {
			get {
				return otherDeviceIds;
			}
			set {
				otherDeviceIds = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("willReportState")]
		public bool WillReportState {
			get {
				return willReportState;
			}
			set {
				willReportState = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("deviceInfo")]
		public DeviceDetails DeviceInfo {
			get {
				return deviceInfo;
			}
			set {
				deviceInfo = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("attributes")]
		public DeviceAttributes Attributes {
			get {
				return attributes;
			}
			set {
				attributes = value;
			}
		}

		/// <summary>
		/// Trait names stay plain strings; nothing here checks them against a known set.
		/// </summary>
		[global::Newtonsoft.Json.JsonProperty("traits")]
		public string[] Traits {
			get {
				return traits;
			}
			set {
				traits = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("name")]
		public DeviceNameInfo Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("customData")]
		public CustomPayload CustomData {
			get {
				return customData;
			}
			set {
				customData = value;
			}
		}
	}
}
