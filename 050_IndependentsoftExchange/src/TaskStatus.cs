namespace Independentsoft.Exchange
{
	/// <summary>
	/// State of a task; None is not set.
	/// </summary>
	public enum TaskStatus
	{
		None,
		NotStarted,
		InProgress,
		Completed,
		WaitingOnOthers,
		Deferred
	}
}
