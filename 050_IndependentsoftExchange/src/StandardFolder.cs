/*
 * Names the well-known folders of a mailbox and its archive, such as the inbox, calendar,
 * recoverable-items folders and sync-issue folders, for use as distinguished folder ids.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Well-known (distinguished) folder; None is not set.
	/// </summary>
	public enum StandardFolder
	{
		/// <summary>
		/// None is the default and means no folder is chosen; StandardFolderId starts from it.
		/// </summary>
		None,
		Calendar,
		Contacts,
		DeletedItems,
		Drafts,
		Inbox,
		Journal,
		Notes,
		Outbox,
		SentItems,
		Tasks,
		MsgFolderRoot,
		PublicFoldersRoot,
		Root,
		JunkEmail,
		SearchFolders,
		VoiceMail,
		RecoverableItemsRoot,
		RecoverableItemsDeletions,
		RecoverableItemsVersions,
		RecoverableItemsPurges,
		ArchiveRoot,
		ArchiveMsgFolderRoot,
		ArchiveDeletedItems,
		ArchiveRecoverableItemsRoot,
		ArchiveRecoverableItemsDeletions,
		ArchiveRecoverableItemsVersions,
		ArchiveRecoverableItemsPurges,
		SyncIssues,
		Conflicts,
		LocalFailures,
		ServerFailures,
		RecipientCache,
		QuickContacts,
		ConversationHistory,
		ToDoSearch
	}
}
