namespace Independentsoft.Exchange
{
	/// <summary>
	/// Action applied to a conversation.
	/// </summary>
	public enum ConversationActionType
	{
		AlwaysCategorize,
		AlwaysDelete,
		AlwaysMove,
		Delete,
		Move,
		Copy,
		SetReadState,
		SetRetentionPolicy,
		Flag
	}
}
