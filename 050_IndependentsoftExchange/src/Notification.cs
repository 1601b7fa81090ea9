using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A notification contains the subscription that a server is responding to. It is stored by the client and used for event monitoring. 
	/// </summary>

	public class Notification
    {
		private string subscriptionId;
		private string previousWatermark;
		private bool hasMoreEvents;
		private IList<Event> events = new List<Event>();

		/// <summary>
		/// Create an instance of Notification class.
		/// </summary>

		public Notification()
		{
		}

		/// <summary>
		/// Expects the reader on the Notification element in the messages namespace, while its
		/// children are in the types namespace.
		/// </summary>
		internal Notification(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Events are added in document order, so Events keeps the order the server sent them in.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "SubscriptionId" && reader.NamespaceURI == Util.TNamespace)
				{	
					subscriptionId = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "PreviousWatermark" && reader.NamespaceURI == Util.TNamespace)
				{	
					previousWatermark = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MoreEvents" && reader.NamespaceURI == Util.TNamespace)
				{	
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						// An empty MoreEvents value leaves HasMoreEvents false.
						hasMoreEvents = bool.Parse(value);
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "CopiedEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					// Each event constructor reads its own element, leaving the reader inside or
					// at the end of it before the end check below.
					CopiedEvent copiedEvent = new CopiedEvent(reader);
					events.Add(copiedEvent);
				}
                else if (reader.IsStartElement() && reader.LocalName == "CreatedEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					CreatedEvent createdEvent = new CreatedEvent(reader);
					events.Add(createdEvent);
				}
                else if (reader.IsStartElement() && reader.LocalName == "DeletedEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					DeletedEvent deletedEvent = new DeletedEvent(reader);
					events.Add(deletedEvent);
				}
                else if (reader.IsStartElement() && reader.LocalName == "ModifiedEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					ModifiedEvent modifiedEvent = new ModifiedEvent(reader);
					events.Add(modifiedEvent);
				}
                else if (reader.IsStartElement() && reader.LocalName == "MovedEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					MovedEvent movedEvent = new MovedEvent(reader);
					events.Add(movedEvent);
				}
                else if (reader.IsStartElement() && reader.LocalName == "NewMailEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					NewMailEvent newMailEvent = new NewMailEvent(reader);
					events.Add(newMailEvent);
				}
                else if (reader.IsStartElement() && reader.LocalName == "StatusEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					StatusEvent statusEvent = new StatusEvent(reader);
					events.Add(statusEvent);
				}
                else if (reader.IsStartElement() && reader.LocalName == "FreeBusyChangedEvent" && reader.NamespaceURI == Util.TNamespace)
				{	
					FreeBusyChangedEvent freeBusyChangedEvent = new FreeBusyChangedEvent(reader);
					events.Add(freeBusyChangedEvent);
				}

				// The end tag is matched in the messages namespace; a Notification element in the
				// types namespace does not stop the loop.
				if(reader.LocalName == "Notification" && reader.NamespaceURI == Util.MNamespace)
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}

				// Any element not handled above, including unknown event types, is skipped here.
				reader.Read();
			}
		}
			
		/// <summary>
		/// Represents the identifier of the subscription that is associated with the notification.
		/// </summary>

        public string SubscriptionId
        {
            get
            {
				return subscriptionId;
            }
        }

		/// <summary>
		/// Represents the watermark that indicates the last event in the previous notification.
		/// </summary>

        public string PreviousWatermark
        {
            get
            {
				return previousWatermark;
            }
        }

		/// <summary>
		/// Represents whether there are more events.
		/// </summary>
        public bool HasMoreEvents
        {
            get
            {
				return hasMoreEvents;
            }
        }

		/// <summary>
		/// Represents the events that occurred the last time the server was polled.
		/// </summary>

    	public IList<Event> Events
        {
            get
            {
				return events;
            }
        }
    }
}
