/*
 * Parses a whole MailTips reply stream: the server version wherever it appears, and, inside
 * GetMailTipsResponse, the status fields plus one MailTipsResponse per MailTipsResponseMessageType
 * element under ResponseMessages. Three loops nest. The outer walks the stream to its end, the
 * middle stays within GetMailTipsResponse, and the inner stays within ResponseMessages, each
 * closing on its element's end tag or self-closing form. Each per-recipient entry is built from
 * the reader at its start tag and added in document order.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class GetMailTipsResponse : Response
	{
	    /// <summary>
	    /// One entry per MailTipsResponseMessageType element; empty if the reply has none or
	    /// ResponseMessages is self-closing.
	    /// </summary>
	    private IList<MailTipsResponse> mailTipsResponses = new List<MailTipsResponse>();

		private GetMailTipsResponse()
		{
			
		}
		
		internal GetMailTipsResponse(Stream stream)
		{ 
			Parse(stream);
		}
		
		private void Parse(Stream stream)
		{					
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver, external resources such as DTDs referenced by the reply are not
			// fetched.
			reader.XmlResolver = null;
			
			while (reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetMailTipsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string strResponseClass = reader.GetAttribute("ResponseClass");
					
												
					// A missing or empty attribute, such as ResponseClass="", skips parsing and
					// keeps the inherited value.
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
						else if (reader.IsStartElement() && reader.LocalName == "ResponseMessages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							while(true)
							{
								// Matched in the messages namespace, like its ResponseMessages
								// container.
								if (reader.IsStartElement() && reader.LocalName == "MailTipsResponseMessageType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
								{
									MailTipsResponse response = new MailTipsResponse(reader);
									mailTipsResponses.Add(response);
								}
																				
								// After this break the middle loop still runs its own end test and
								// Read, which moves past the ResponseMessages end tag.
								if(reader.LocalName == "ResponseMessages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}
										
								reader.Read();
							}
						}	
						
						// Also true on the start tag of <GetMailTipsResponse/>, so a self-closing
						// response stops the middle loop immediately.
						if(reader.LocalName == "GetMailTipsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
								
						reader.Read();
					}
				}
			}
		}					
		
		public IList<MailTipsResponse> MailTipsResponses
		{
			get{return mailTipsResponses;}
		}
	}
}
