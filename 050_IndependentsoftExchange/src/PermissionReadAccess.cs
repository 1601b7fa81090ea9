namespace Independentsoft.Exchange
{
	/// <summary>
	/// Read access on a folder.
	/// </summary>
	public enum PermissionReadAccess
	{
		None,
		FullDetails
	}
}
