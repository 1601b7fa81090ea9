namespace Independentsoft.Exchange
{
	/// <summary>
	/// Items a folder permission lets one edit or delete.
	/// </summary>
	public enum PermissionAction
	{
		None,
		Owned,
		All
	}
}
