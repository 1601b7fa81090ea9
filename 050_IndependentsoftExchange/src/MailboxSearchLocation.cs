namespace Independentsoft.Exchange
{
	/// <summary>
	/// Mailbox parts a search covers; None leaves the element out.
	/// </summary>
	public enum MailboxSearchLocation
	{
		None,
		PrimaryOnly,
		ArchiveOnly,
		All
	}
}
