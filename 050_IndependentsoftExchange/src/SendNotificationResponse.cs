/*
 * Reads one SendNotificationResponseMessage from a reader placed on that element. It takes the
 * ResponseClass attribute before moving the reader. It then copies status fields and the
 * Notification child, all in the m namespace, until it reaches the message's end tag.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class SendNotificationResponse : Response
	{
        private Notification notification;

        private SendNotificationResponse()
        {
        }

        internal SendNotificationResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        public Notification Notification
        {
            get { return notification; }
        }

        private void Parse(XmlTextReader reader)
		{
			// The attribute must be read now, while the reader is on the message start element;
			// once the loop moves the reader, it is no longer reachable.
			string responseClass = reader.GetAttribute("ResponseClass");
				
			if(responseClass != null && responseClass.Length > 0)
			{
				this.responseClass = EnumUtil.ParseResponseClass(responseClass);
			}
		
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == Namespace.m)
				{
					this.message = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == Namespace.m)
				{
					string code = reader.ReadString();

					this.responseCode = EnumUtil.ParseResponseCode(code);
				}
				else if(reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == Namespace.m)
				{
					this.descriptiveLinkKey = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == Namespace.m)
				{
					this.xmlMessage = reader.ReadInnerXml();
				}
                else if (reader.IsStartElement() && reader.LocalName == "Notification" && reader.NamespaceURI == Namespace.m)
                {
                    // Notification is given the reader on its own start element; if the message
                    // has no such element, notification stays null.
                    this.notification = new Notification(reader);
                }

				// On the end tag the loop stops with the reader on it; for a self-closing message
				// the method returns at once, because no end tag will follow.
				if(reader.LocalName == "SendNotificationResponseMessage" && reader.NamespaceURI == Namespace.m)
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

				reader.Read();
			}
		}
    }
}
