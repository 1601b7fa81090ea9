namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of mailbox.
	/// </summary>
	public enum MailboxType
	{
		None,
		Mailbox,
		PublicDistributionList,
		PrivateDistributionList,
		Contact,
		PublicFolder,
		OneOff,
		Unknown,
		GroupMailbox
	}
}
