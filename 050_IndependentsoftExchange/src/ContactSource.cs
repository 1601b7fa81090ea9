namespace Independentsoft.Exchange
{
	/// <summary>
	/// Where a contact comes from.
	/// </summary>
	public enum ContactSource
	{
		None,
		ActiveDirectory,
		Store
	}
}
