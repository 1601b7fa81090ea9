namespace Independentsoft.Exchange
{
	/// <summary>
	/// Week of the month of a time-zone change (its number in the schema).
	/// </summary>
	public enum DayOrder
	{
		First = 1,
		Second,
		Third,
		Fourth,
		Last
	}
}
