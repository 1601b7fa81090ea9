namespace Independentsoft.Exchange
{
	/// <summary>
	/// Delegation state of a task.
	/// </summary>
	public enum TaskDelegateState
	{
		None,
		NoMatch,
		OwnNew,
		Owned,
		Accepted,
		Declined,
		Max
	}
}
