namespace Independentsoft.Exchange
{
	/// <summary>
	/// Flag action a rule looks for.
	/// </summary>
	public enum FlaggedForAction
	{
		None,
		Any,
		Call,
		DoNotForward,
		FollowUp,
		FYI,
		Forward,
		NoResponseNecessary,
		Read,
		Reply,
		ReplyToAll,
		Review
	}
}
