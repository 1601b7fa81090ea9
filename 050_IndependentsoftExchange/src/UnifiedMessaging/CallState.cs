namespace Independentsoft.Exchange.UnifiedMessaging
{
	/// <summary>
	/// State of a Unified Messaging phone call.
	/// </summary>
	public enum CallState
	{
		Idle,
		Connecting,
		Alerted,
		Connected,
		Disconnected,
		Incoming,
		Transferring,
		Forwarding
	}
}
