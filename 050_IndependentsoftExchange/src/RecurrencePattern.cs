namespace Independentsoft.Exchange
{
	/// <summary>
	/// Base of the calendar recurrence patterns; each one's ToString gives its XML element.
	/// </summary>
	public abstract class RecurrencePattern
	{
	}
}
