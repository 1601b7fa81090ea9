namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents unknown attendee conflict. Client application must treat time period values as free/busy conflict.
	/// </summary>
	public class UnknownAttendeeConflict : AttendeeConflict
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public UnknownAttendeeConflict()
        {
        }
    }
}
