using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Notification that the free/busy data of a calendar changed.
	/// </summary>
	public class FreeBusyChangedEvent : ChangeEvent
	{
		internal FreeBusyChangedEvent(XmlTextReader reader) : base(reader, "FreeBusyChangedEvent")
		{
		}
	}
}
