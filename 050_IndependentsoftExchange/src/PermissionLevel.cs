namespace Independentsoft.Exchange
{
	/// <summary>
	/// Permission level on a folder.
	/// </summary>
	public enum PermissionLevel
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
		Custom
	}
}
