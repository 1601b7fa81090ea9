namespace Independentsoft.Exchange
{
	/// <summary>
	/// Hold state of a mailbox.
	/// </summary>
	public enum HoldStatusType
	{
		NotOnHold,
		Pending,
		OnHold,
		PartialHold,
		Failed
	}
}
