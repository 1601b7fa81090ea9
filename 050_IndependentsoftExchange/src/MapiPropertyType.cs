/*
 * Types of MAPI extended properties, converted by EnumUtil.ParseMapiPropertyType. There, both
 * Clsid members are spelt CLSID, and unknown text reads as String rather than ApplicationTime.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Type of a MAPI extended property.
	/// </summary>
	public enum MapiPropertyType
	{
		ApplicationTime,
		ApplicationTimeArray,
		Binary,
		BinaryArray,
		Boolean,
		Clsid,
		ClsidArray,
		Currency,
		CurrencyArray,
		Double,
		DoubleArray,
		Error,
		Float,
		FloatArray,
		Integer,
		IntegerArray,
		Long,
		LongArray,
		Null,
		Object,
		ObjectArray,
		Short,
		ShortArray,
		SystemTime,
		SystemTimeArray,
		String,
		StringArray,
		Time
	}
}
