using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Notification that the subscription is still alive (a status heartbeat).
	/// </summary>
	public class StatusEvent : ChangeEvent
	{
		internal StatusEvent(XmlTextReader reader) : base(reader, "StatusEvent")
		{
		}
	}
}
