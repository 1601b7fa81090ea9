namespace Independentsoft.Exchange
{
	/// <summary>
	/// Which folders a search folder looks at.
	/// </summary>
	public enum SearchFolderTraversal
	{
		Shallow,
		Deep
	}
}
