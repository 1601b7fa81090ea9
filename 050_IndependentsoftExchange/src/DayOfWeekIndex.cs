namespace Independentsoft.Exchange
{
	/// <summary>
	/// Week of the month of a relative recurrence.
	/// </summary>
	public enum DayOfWeekIndex
	{
		None,
		First,
		Second,
		Third,
		Fourth,
		Last
	}
}
