namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an attendee conflict.
	/// </summary>
	public abstract class AttendeeConflict
	{
		/// <summary>
		/// Protected constructor: only derived conflict types can be created.
		/// </summary>
		protected AttendeeConflict()
		{
		}
	}
}
