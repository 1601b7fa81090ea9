namespace Independentsoft.Exchange
{
	/// <summary>
	/// Meeting state of an appointment (MAPI meeting status); None is not set.
	/// </summary>
	public enum MeetingStatus
	{
		None,
		NonMeeting,
		Meeting,
		Received,
		CanceledOrganizer,
		Canceled
	}
}
