namespace Independentsoft.Exchange
{
	/// <summary>
	/// Which items of a folder a search looks at.
	/// </summary>
	public enum ItemQueryTraversal
	{
		Shallow,
		SoftDeleted,
		Associated
	}
}
