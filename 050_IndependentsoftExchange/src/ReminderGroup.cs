namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of item a reminder belongs to.
	/// </summary>
	public enum ReminderGroup
	{
		None,
		Calendar,
		Task
	}
}
