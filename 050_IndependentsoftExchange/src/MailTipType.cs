namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of mail tip.
	/// </summary>
	public enum MailTipType
	{
		All,
		OutOfOfficeMessage,
		MailboxFullStatus,
		CustomMailTip,
		ExternalMemberCount,
		TotalMemberCount,
		MaxMessageSize,
		DeliveryRestriction,
		ModerationStatus,
		InvalidRecipient,
		Scope
	}
}
