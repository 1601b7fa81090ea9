namespace Independentsoft.Exchange
{
	/// <summary>
	/// Response of an attendee to a meeting.
	/// </summary>
	public enum ResponseType
	{
		None,
		Unknown,
		Organizer,
		Tentative,
		Accept,
		Decline,
		NoResponseReceived
	}
}
