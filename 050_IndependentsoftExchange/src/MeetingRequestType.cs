namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of meeting request.
	/// </summary>
	public enum MeetingRequestType
	{
		None,
		FullUpdate,
		InformationalUpdate,
		NewMeetingRequest,
		Outdated,
		SilentUpdate,
		PrincipalWantsCopy
	}
}
