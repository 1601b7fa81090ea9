namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of notification event a subscription asks for.
	/// </summary>
	public enum EventType
	{
		Copied,
		Created,
		Deleted,
		Modified,
		Moved,
		NewMail,
		FreeBusyChanged
	}
}
