/*
 * Parses a whole GetEvents reply stream into this response: the server version, the status fields
 * common to responses, and one notification. A single forward-only reader walks every node in the
 * stream. ServerVersionInfo is picked up wherever it appears. The status fields and the
 * notification are read only inside a GetEventsResponseMessage element, whose inner loop stops at
 * that element's end tag or at its self-closing form.
 */
using System.IO;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class GetEventsResponse : Response
	{
	    /// <summary>
	    /// Stays null when the reply has no Notification element; if several appear, the last one
	    /// parsed wins because each overwrites this field.
	    /// </summary>
	    private Notification notification = null;

		private GetEventsResponse()
		{
			
		}
		
		internal GetEventsResponse(Stream stream)
		{ 
			Parse(stream);
		}
		
		private void Parse(Stream stream)
		{					
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver set, the reader does not fetch external resources, such as DTDs,
			// that the reply refers to.
			reader.XmlResolver = null;
			
			while (reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetEventsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string strResponseClass = reader.GetAttribute("ResponseClass");
					
												
					// An absent or empty ResponseClass attribute, e.g. ResponseClass="", leaves
					// the inherited response class unchanged rather than being parsed.
					if (strResponseClass != null && strResponseClass.Length > 0)
					{
						responseClass = EnumUtil.ParseResponseClass(strResponseClass);
					}
					
					while(true)
					{
						if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							message = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string strReponseCode = reader.ReadString();
							
							responseCode = EnumUtil.ParseResponseCode(strReponseCode);
						}
						else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							descriptiveLinkKey = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							xmlMessage = reader.ReadInnerXml();
						}
						else if (reader.IsStartElement() && reader.LocalName == "Notification" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							notification = new Notification(reader);
						}
						
						// Tested on every node, including the start tag itself, so
						// <GetEventsResponseMessage/> ends the loop on the first pass with only
						// its attribute read.
						if(reader.LocalName == "GetEventsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
								
						reader.Read();
					}
				}
			}
		}
		
		public Notification Notification
		{
			get{return notification;}
		}
	}
}
