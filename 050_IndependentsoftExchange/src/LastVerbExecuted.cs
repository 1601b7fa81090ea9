namespace Independentsoft.Exchange
{
	/// <summary>
	/// Last action taken on a message (MAPI verb); None is not set.
	/// </summary>
	public enum LastVerbExecuted
	{
		None,
		ReplyToSender,
		ReplyToAll,
		Forward
	}
}
