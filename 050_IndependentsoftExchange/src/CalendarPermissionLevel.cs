namespace Independentsoft.Exchange
{
	/// <summary>
	/// Permission level on a calendar folder.
	/// </summary>
	public enum CalendarPermissionLevel
	{
		None,
		Owner,
		PublishingEditor,
		Editor,
		PublishingAuthor,
		Author,
		NoneditingAuthor,
		Reviewer,
		Contributor,
		FreeBusyTimeOnly,
		FreeBusyTimeAndSubjectAndLocation,
		Custom
	}
}
