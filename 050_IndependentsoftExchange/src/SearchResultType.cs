namespace Independentsoft.Exchange
{
	/// <summary>
	/// What a mailbox search returns.
	/// </summary>
	public enum SearchResultType
	{
		StatisticsOnly,
		PreviewOnly
	}
}
