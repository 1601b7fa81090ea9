/*
 * One option of an OPT record: a numeric code and its raw data bytes.
 */
namespace midaLio {
	internal sealed class EdnsOption {
		public ushort OptionCode;

		public byte[] OptionData;

		public EdnsOption(ushort optionCode, byte[] optionData) {
			OptionCode = optionCode;
			OptionData = optionData;
		}
	}
}
