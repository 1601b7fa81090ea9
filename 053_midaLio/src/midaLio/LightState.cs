/*
 * JSON model for a light's state under Newtonsoft.Json: temperature, hue, saturation, brightness,
 * on/off and an animation selection. Every value, numbers included, is a string, so callers do
 * their own conversion and parsing; a missing key leaves null.
 */
namespace midaLio {
	internal sealed class LightState {
		private string temperature;

		private string hue;

		private string saturation;

		private string brightness;

		private string onOff;

		private string animationSelect;

		[global::Newtonsoft.Json.JsonProperty("temperature")]
		public string Temperature {
			get {
				return temperature;
			}
			set {
				temperature = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("hue")]
		public string Hue {
			get {
				return hue;
			}
			set {
				hue = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("saturation")]
		public string Saturation {
			get {
				return saturation;
			}
			set {
				saturation = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("brightness")]
		public string Brightness {
			get {
				return brightness;
			}
			set {
				brightness = value;
			}
		}

		/// <summary>
		/// Unlike the property name, the JSON key is all lower case: "onoff".
		/// </summary>
		[global::Newtonsoft.Json.JsonProperty("onoff")]
		public string OnOff {
			get {
				return onOff;
			}
			set {
				onOff = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("animationSelect")]
		public string AnimationSelect {
			get {
				return animationSelect;
			}
			set {
				animationSelect = value;
			}
		}
	}
}
