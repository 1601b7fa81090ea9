namespace Independentsoft.Exchange
{
	/// <summary>
	/// Folder kind of a retention policy tag.
	/// </summary>
	public enum ElcFolderType
	{
		Calendar,
		Contacts,
		DeletedItems,
		Drafts,
		Inbox,
		JunkEmail,
		Journal,
		Notes,
		Outbox,
		SentItems,
		Tasks,
		All,
		ManagedCustomFolder,
		RssSubscriptions,
		SyncIssues,
		ConversationHistory,
		Personal,
		RecoverableItems,
		NonIpmRoot
	}
}
