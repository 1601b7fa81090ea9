using System.Xml.XPath;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an attendee's conflicting data if the group is too large to expand. 
	/// </summary>
	public class TooBigGroupAttendeeConflict : AttendeeConflict
	{
	        
	}
}
