namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of item a keyword statistic counts.
	/// </summary>
	public enum SearchItemKind
	{
		Email,
		Meetings,
		Tasks,
		Notes,
		Docs,
		Journals,
		Contacts,
		IM,
		VoiceMail,
		Faxes,
		Posts,
		RssFeeds
	}
}
