namespace Independentsoft.Exchange
{
	/// <summary>
	/// Action of a retention policy.
	/// </summary>
	public enum RetentionAction
	{
		None,
		MoveToDeletedItems,
		MoveToFolder,
		DeleteAndAllowRecovery,
		PermanentlyDelete,
		MarkAsPastRetentionLimit,
		MoveToArchive
	}
}
