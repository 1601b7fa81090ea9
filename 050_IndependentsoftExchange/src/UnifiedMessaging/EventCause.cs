namespace Independentsoft.Exchange.UnifiedMessaging
{
	/// <summary>
	/// Why a Unified Messaging phone call ended.
	/// </summary>
	public enum EventCause
	{
		None,
		UserBusy,
		NoAnswer,
		Unavailable,
		Other
	}
}
