namespace Independentsoft.Exchange
{
	/// <summary>
	/// Day (or kind of day) of a recurrence or time-zone rule.
	/// </summary>
	public enum DayOfWeek
	{
		None,
		Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday,
		Day,
		Weekday,
		WeekendDay
	}
}
