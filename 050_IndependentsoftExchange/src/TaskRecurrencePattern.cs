namespace Independentsoft.Exchange
{
	/// <summary>
	/// A pattern a task can recur by (the recurrence and regeneration patterns); ToString gives its XML element.
	/// </summary>
	public interface TaskRecurrencePattern
	{
	}
}
