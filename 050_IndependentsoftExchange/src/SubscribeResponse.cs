/*
 * Parses a subscribe reply into the status fields inherited from Response plus a subscription id
 * and a watermark. Each SubscribeResponseMessage element is read by an inner loop that stops at
 * its end tag. The outer loop then keeps reading until the stream runs out, so a later message
 * overwrites the earlier values.
 */
namespace Independentsoft.Exchange
{
	public class SubscribeResponse : Response
	{
        #region Member Variables

        private string subscriptionId;
        private string watermark;

        #endregion

		/// <summary>
		/// Private, so code outside this class can only create the object through the internal
		/// stream constructor, which parses it at once.
		/// </summary>
		private SubscribeResponse()
		{
			
		}

		internal SubscribeResponse(System.IO.Stream stream) 
		{
			Parse(stream);
		}

		private void Parse(System.IO.Stream stream)
		{
			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
			reader.XmlResolver = null;
            
			// Unlike the streaming reply parser, this loop has no stop at the Envelope end tag; it
			// ends only when Read returns false.
			while(reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "SubscribeResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// ResponseClass is read once, from the message's start tag, before the inner
					// loop moves the reader into its children.
					string tmpResponseClass = reader.GetAttribute("ResponseClass");
					if(tmpResponseClass != null && tmpResponseClass.Length > 0)
					{
						this.responseClass = EnumUtil.ParseResponseClass(tmpResponseClass);
					}
                    
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							this.message = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string temp = reader.ReadString();
							this.responseCode = EnumUtil.ParseResponseCode(temp);
						}
						else if(reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
                            this.descriptiveLinkKey = reader.ReadString(); ;
						}
						else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							this.xmlMessage = reader.ReadInnerXml();
						}
						else if (reader.IsStartElement() && reader.LocalName == "SubscriptionId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
                            // Both SubscriptionId and Watermark are matched in the messages
                            // namespace. Each stays null if its element is absent.
                            subscriptionId = reader.ReadString();
						}
                        else if (reader.IsStartElement() && reader.LocalName == "Watermark" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
                            watermark = reader.ReadString();
						}
						
						// Ends the inner loop on the message's end tag or on an empty message
						// element. An empty element leaves the id and watermark null.
						if(reader.LocalName == "SubscribeResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
                    
						reader.Read();
					}
				}
			}
		}

        public string SubscriptionId
        {
            get { return subscriptionId; }
        }

        public string Watermark
        {
            get { return watermark; }
        }
	}
}
