/*
 * Reads a streaming-events SOAP reply from a stream into this response object. Parse walks the
 * reader node by node and hands the ServerVersionInfo header to its own parser. Inside each
 * GetStreamingEventsResponseMessage it records the status fields inherited from Response, the
 * connection status, the failed subscription ids and the notifications. The lists are only
 * appended to and never cleared, so calling Parse again on the same object adds to them, while the
 * scalar fields take the last value read.
 */
namespace Independentsoft.Exchange
{
	public class StreamingEventsResponse : Response
	{
		#region Member Variables

		/// <summary>
		/// Keeps the enum's default value unless a non-empty ConnectionStatus element is read; an
		/// empty element leaves it unchanged.
		/// </summary>
		private Independentsoft.Exchange.ConnectionStatus connectionStatus;

		/// <summary>
		/// Notifications are appended in document order. If several response messages arrive in one
		/// reply, all of their notifications end up in this one list.
		/// </summary>
		private System.Collections.Generic.IList<Independentsoft.Exchange.Notification> notifications = new System.Collections.Generic.List<Independentsoft.Exchange.Notification>();
		private System.Collections.Generic.IList<string> errorSubscriptionIds = new System.Collections.Generic.List<string>();

		#endregion

		public StreamingEventsResponse()
		{
		
		}

		/// <summary>
		/// Parses at once, so the object is filled by the time the constructor returns.
		/// </summary>
		internal StreamingEventsResponse(System.IO.Stream stream) 
		{
			Parse(stream);
		}

		/// <summary>
		/// Unwraps the Crestron stream and parses its InternalStream, so both constructors share
		/// one parsing path.
		/// </summary>
		public StreamingEventsResponse(Crestron.SimplSharp.CrestronIO.Stream stream) 
		{
			Parse(stream.InternalStream);
		}

		/// <summary>
		/// Public and re-entrant on the same instance: a second call overwrites the scalar fields
		/// but appends to both lists.
		/// </summary>
		public void Parse(System.IO.Stream stream)
		{
			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
			// With no resolver, the reader does not fetch DTDs or other external resources that
			// the reply refers to.
			reader.XmlResolver = null;
            
			// Walks every node until the SOAP Envelope closes; a truncated reply ends the parse
			// when the stream runs out.
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The ServerVersionInfo constructor reads the header element from the shared
					// reader. The walk then resumes from wherever that constructor left the
					// reader.
					this.serverVersionInfo = new Independentsoft.Exchange.ServerVersionInfo(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "GetStreamingEventsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					while(true)
					{
						// This is checked on every node inside the message, not just its start
						// tag. GetAttribute returns null on nodes without the attribute, so only
						// nodes that carry ResponseClass change responseClass.
						string tmpResponseClass = reader.GetAttribute("ResponseClass");

						if (tmpResponseClass != null && tmpResponseClass.Length > 0)
						{
							this.responseClass = EnumUtil.ParseResponseClass(tmpResponseClass);
						}

						if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							this.message = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string temp = reader.ReadString();
							this.responseCode = EnumUtil.ParseResponseCode(temp);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ConnectionStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string tmp = reader.ReadString();

							if (tmp != null && tmp.Length > 0)
							{
								this.connectionStatus = EnumUtil.ParseConnectionStatus(tmp);
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							this.descriptiveLinkKey = reader.ReadString(); ;
						}
						else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							// Keeps the raw child markup as a string. ReadInnerXml also moves the
							// reader past the whole MessageXml element.
							this.xmlMessage = reader.ReadInnerXml();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ErrorSubscriptionIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							while(true)
							{
								if (reader.IsStartElement() && reader.LocalName == "SubscriptionId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
								{
									string errorSubscriptionId = reader.ReadString();
									errorSubscriptionIds.Add(errorSubscriptionId);
								}
								// An empty ErrorSubscriptionIds element ends the loop at once with
								// no ids added.
								if (reader.LocalName == "ErrorSubscriptionIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}

								// If the stream ends mid-list, Parse returns and keeps the ids
								// gathered so far.
								if (!reader.Read()) return;
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "Notifications" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							while(true)
							{
								if (reader.IsStartElement() && reader.LocalName == "Notification" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
								{
									// The Notification constructor consumes its element from the
									// same reader. The inner loop then checks for the end of the
									// Notifications element.
									Independentsoft.Exchange.Notification notification = new Independentsoft.Exchange.Notification(reader);
									notifications.Add(notification);
								}
								if (reader.LocalName == "Notifications" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}

								if (!reader.Read()) return;
							}
						}
						
						// Stops at the message's end tag, or at an empty message element, and
						// returns to the envelope walk. A later message is parsed into the same
						// fields.
						if(reader.LocalName == "GetStreamingEventsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						if (!reader.Read()) return;
					}
				}
				
				// An empty Envelope element means there is nothing more to read, so Parse returns
				// at once.
				if(reader.LocalName == "Envelope" && reader.NamespaceURI == "http://schemas.xmlsoap.org/soap/envelope/")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					if(reader.IsEmptyElement)
					{
						return;
					}
				}
                
				if (!reader.Read()) return;
			}
		}

        public System.Collections.Generic.IList<Notification> Notifications
        {
            get { return notifications; }
        }

        public System.Collections.Generic.IList<string> ErrorSubscriptionIds
        {
            get { return errorSubscriptionIds; }
        }

		public Independentsoft.Exchange.ConnectionStatus ConnectionStatus
		{
			get { return connectionStatus; }
		}
	}
}
