/*
 * Colour-temperature limits in kelvin, mapped to the JSON keys temperatureMinK and
 * temperatureMaxK. Nothing checks that the minimum is below the maximum.
 */
namespace midaLio {
	internal sealed class KelvinRange {
		private int minKelvin;

		private int maxKelvin;

		[global::Newtonsoft.Json.JsonProperty("temperatureMinK")]
		public int MinKelvin {
			get {
				return minKelvin;
			}
			set {
				minKelvin = value;
			}
		}

		[global::Newtonsoft.Json.JsonProperty("temperatureMaxK")]
		public int MaxKelvin {
			get {
				return maxKelvin;
			}
			set {
				maxKelvin = value;
			}
		}
	}
}
