using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Notification that an item or folder was deleted.
	/// </summary>
	public class DeletedEvent : ChangeEvent
	{
		internal DeletedEvent(XmlTextReader reader) : base(reader, "DeletedEvent")
		{
		}
	}
}
