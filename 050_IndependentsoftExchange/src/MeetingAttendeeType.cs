namespace Independentsoft.Exchange
{
	/// <summary>
	/// Role of an attendee in an availability request.
	/// </summary>
	public enum MeetingAttendeeType
	{
		Organizer,
		Required,
		Optional,
		Room,
		Resource
	}
}
