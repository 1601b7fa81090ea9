namespace Independentsoft.Exchange
{
	/// <summary>
	/// Action on a reminder.
	/// </summary>
	public enum ReminderActionType
	{
		Dismiss,
		Snooze
	}
}
