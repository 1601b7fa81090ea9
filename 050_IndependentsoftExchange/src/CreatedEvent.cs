using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Notification that an item or folder was created.
	/// </summary>
	public class CreatedEvent : ChangeEvent
	{
		internal CreatedEvent(XmlTextReader reader) : base(reader, "CreatedEvent")
		{
		}
	}
}
