namespace Independentsoft.Exchange
{
	/// <summary>
	/// Base of the recurrence ranges (no end, end date, numbered); each one's ToString gives its XML element.
	/// </summary>
	public abstract class RecurrenceRange
	{
	}
}
