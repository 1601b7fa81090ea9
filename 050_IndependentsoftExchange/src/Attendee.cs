/*
 * Models a meeting attendee as a mailbox with an optional response type and last response time,
 * read from an Attendee XML element or built by callers. ToXml writes the mailbox and response
 * type back out; the last response time is only read from XML and is never written.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a resource that is invited to the meeting.
	/// </summary>
	public class Attendee
	{
		private Mailbox mailbox;
		/// <summary>
		/// None marks the response type as unset, so ToXml leaves it out.
		/// </summary>
		private ResponseType responseType = ResponseType.None;
		private System.DateTime lastResponseTime;
	
		public Attendee()
		{
		}

		public Attendee(Mailbox mailbox)
		{
			this.mailbox = mailbox;
		}

		public Attendee(string emailAddress)
			: this(new Mailbox(emailAddress))
		{
		}

		public Attendee(string emailAddress, string name)
			: this(new Mailbox(emailAddress,name))
		{
		}

		public Attendee(Mailbox mailbox, ResponseType responseType)
		{
			this.mailbox = mailbox;
			this.responseType = responseType;
		}

		public Attendee(string emailAddress, ResponseType responseType)
			: this(new Mailbox(emailAddress), responseType)
		{
		}

		public Attendee(string emailAddress, string name, ResponseType responseType)
			: this(new Mailbox(emailAddress,name), responseType)
		{
		}

		internal Attendee(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// Walks the element's descendants and fills fields from the recognised children in the
			// EWS types namespace, skipping anything else. It stops on the Attendee end tag or on
			// an empty Attendee element.
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					mailbox = new Mailbox(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ResponseType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string rt = reader.ReadString();

					// An empty ResponseType element leaves the default None in place instead of
					// passing an empty string to the parser.
					if(rt != null && rt.Length > 0)
					{
						responseType = EnumUtil.ParseResponseType(rt);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "LastResponseTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string time = reader.ReadString();
					lastResponseTime = Util.ParseDateTime(time);	
				}

				if(reader.LocalName == "Attendee" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}

		internal string ToXml()
		{
			string xml = "<t:Attendee>";

			if(mailbox != null)
			{
				// The mailbox is written under the t:Mailbox element name passed to its ToXml.
				xml += mailbox.ToXml("t:Mailbox");
			}

			if(responseType != ResponseType.None)
			{
				xml += "<t:ResponseType>" + EnumUtil.ParseResponseType(responseType) + "</t:ResponseType>";
			}

			xml += "</t:Attendee>";

			return xml;
		}

		public override string ToString()
		{
			// Without a mailbox, the default type name is returned instead of an XML fragment.
			if(mailbox != null)
			{
				return ToXml();
			}
			
			return base.ToString();
		}

		public Mailbox Mailbox
		{
			get{return mailbox;}
			set{mailbox = value;}
		}

		public ResponseType ResponseType
		{
			get{return responseType;}
			set{responseType = value;}
		}

		public System.DateTime LastResponseTime
		{
			get{return lastResponseTime;}
		}	
	}
}
