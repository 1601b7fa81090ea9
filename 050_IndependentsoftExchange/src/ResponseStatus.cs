namespace Independentsoft.Exchange
{
	/// <summary>
	/// Response of the user to a meeting (MAPI response status); None is not set.
	/// </summary>
	public enum ResponseStatus
	{
		None,
		Organized,
		Tentative,
		Accepted,
		Declined,
		NotResponded
	}
}
