namespace Independentsoft.Exchange
{
	/// <summary>
	/// Month of a recurrence or time-zone rule.
	/// </summary>
	public enum Month
	{
		None,
		January,
		February,
		March,
		April,
		May,
		June,
		July,
		August,
		September,
		October,
		November,
		December
	}
}
