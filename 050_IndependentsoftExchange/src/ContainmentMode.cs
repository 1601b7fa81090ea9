namespace Independentsoft.Exchange
{
	/// <summary>
	/// Which part of a text a Contains restriction matches.
	/// </summary>
	public enum ContainmentMode
	{
		None,
		FullString,
		Prefixed,
		Substring,
		PrefixOnWords,
		ExactPhrase
	}
}
