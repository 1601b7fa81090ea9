namespace Independentsoft.Exchange
{
	/// <summary>
	/// Who outside the organisation gets the out-of-office reply.
	/// </summary>
	public enum ExternalAudience
	{
		None,
		Known,
		All
	}
}
