namespace Independentsoft.Exchange
{
	/// <summary>
	/// Order of the nodes of a conversation; None leaves the server default.
	/// </summary>
	public enum ConversationNodeSortOrder
	{
		None,
		TreeOrderAscending,
		TreeOrderDescending,
		DateOrderAscending,
		DateOrderDescending
	}
}
