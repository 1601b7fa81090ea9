namespace Independentsoft.Exchange
{
	/// <summary>
	/// Well-known user of a folder permission.
	/// </summary>
	public enum StandardUser
	{
		None,
		Default,
		Anonymous
	}
}
