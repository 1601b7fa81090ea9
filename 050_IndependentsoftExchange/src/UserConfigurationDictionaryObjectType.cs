namespace Independentsoft.Exchange
{
	/// <summary>
	/// Type of a user configuration dictionary value.
	/// </summary>
	public enum UserConfigurationDictionaryObjectType
	{
		DateTime,
		Boolean,
		Byte,
		String,
		Integer32,
		UnsignedInteger32,
		Integer64,
		UnsignedInteger64,
		StringArray,
		ByteArray
	}
}
