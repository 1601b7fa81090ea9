namespace Independentsoft.Exchange
{
	/// <summary>
	/// How an item or folder is deleted.
	/// </summary>
	public enum DeleteType
	{
		None,
		HardDelete,
		SoftDelete,
		MoveToDeletedItems
	}
}
