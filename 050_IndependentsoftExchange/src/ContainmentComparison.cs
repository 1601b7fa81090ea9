namespace Independentsoft.Exchange
{
	/// <summary>
	/// How a Contains restriction compares text.
	/// </summary>
	public enum ContainmentComparison
	{
		None,
		Exact,
		IgnoreCase,
		IgnoreNonSpacingCharacters,
		Loose,
		IgnoreCaseAndNonSpacingCharacters,
		LooseAndIgnoreCase,
		LooseAndIgnoreNonSpace,
		LooseAndIgnoreCaseAndIgnoreNonSpace
	}
}
