/*
 * Reads one ImGroup information response from a reader that is already positioned on the response
 * element. Parse first takes the ResponseClass attribute from that element. It then fills the
 * inherited status fields and the group until the element named localName closes in the messages
 * namespace.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ImGroupInfoResponse : Response
	{
		private ImGroup imGroup;
		
		private ImGroupInfoResponse() {}

		internal ImGroupInfoResponse(XmlTextReader reader, string localName)
		{
			Parse(reader, localName);
		}

		private void Parse(XmlTextReader reader, string localName)
		{
			// This must run before the loop's first Read, while the reader still sits on the
			// response element that carries the attribute.
			string responseClassValue = reader.GetAttribute("ResponseClass");

			if(responseClassValue != null && responseClassValue.Length > 0)
			{
				responseClass = EnumUtil.ParseResponseClass(responseClassValue);
			}

			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					message = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string responseCodeValue = reader.ReadString();
					responseCode = EnumUtil.ParseResponseCode(responseCodeValue);
				}
				else if(reader.IsStartElement()  && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					xmlMessage = reader.ReadInnerXml();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ImGroup" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// The messages namespace is passed so that the group's own parse stops at this
					// ImGroup element's end tag.
					imGroup = new ImGroup(reader, "http://schemas.microsoft.com/exchange/services/2006/messages");
				}
								
				if(reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					
					// An empty response element returns on the first pass without reading any
					// further.
					if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

		public ImGroup ImGroup 
		{
			get
			{
				return imGroup;
			}
		}
	}
}
