namespace Independentsoft.Exchange
{
	/// <summary>
	/// Action predicted for an item.
	/// </summary>
	public enum PredictedMessageAction
	{
		None,
		Delete,
		Ignore,
		Read,
		Reply,
		ReplyAll,
		Forward,
		Flag,
		Move,
		Categorize
	}
}
