namespace Independentsoft.Exchange
{
	/// <summary>
	/// Where in a message an entity was found.
	/// </summary>
	public enum Position
	{
		Other,
		LatestReply,
		Subject,
		Signature
	}
}
