namespace Independentsoft.Exchange
{
	/// <summary>
	/// Colour of a message flag (MAPI flag icon); None is not set.
	/// </summary>
	public enum FlagIcon
	{
		None,
		Purple,
		Orange,
		Green,
		Yellow,
		Blue,
		Red
	}
}
