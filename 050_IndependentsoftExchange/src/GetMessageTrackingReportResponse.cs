/*
 * Parses a whole message tracking report reply stream. The outer loop reads to the end of the
 * stream and records ServerVersionInfo wherever it appears. On the
 * GetMessageTrackingReportResponse start tag it reads the ResponseClass attribute, then an inner
 * loop stays within that element, filling the status fields, one MessageTrackingReport, and the
 * Diagnostics and Warnings string lists. Those two lists are each filled by a nested loop that
 * keeps every String child in order until its container closes. The inner loop ends on the
 * response's end tag or on a self-closing response element.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class GetMessageTrackingReportResponse : Response
	{
	    /// <summary>
	    /// Null unless a MessageTrackingReport element is seen; a second one would overwrite the
	    /// first.
	    /// </summary>
	    private MessageTrackingReport messageTrackingReport          = null;
	    /// <summary>
	    /// Both string lists start empty and only grow during Parse; a reply without Diagnostics or
	    /// Warnings leaves them empty, not null.
	    /// </summary>
	    private IList<string> diagnostics                            = new List<string>();
		private IList<string> warnings                               = new List<string>();

		private GetMessageTrackingReportResponse()
		{
			
		}
		
		internal GetMessageTrackingReportResponse(Stream stream)
		{ 
			Parse(stream);
		}
		
		private void Parse(Stream stream)
		{					
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			
			while (reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetMessageTrackingReportResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string strResponseClass = reader.GetAttribute("ResponseClass");
					
												
					// Absent or empty attribute, e.g. ResponseClass="", leaves the inherited
					// response class untouched.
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
						else if (reader.IsStartElement() && reader.LocalName == "MessageTrackingReport" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							// Built from the reader at its start tag, in the messages namespace.
							messageTrackingReport = new MessageTrackingReport(reader);
						}
						else if(reader.IsStartElement() && reader.LocalName == "Diagnostics" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							while(true)
							{
								// The String children sit in the types namespace while Diagnostics
								// itself is in the messages namespace; a String in any other
								// namespace is skipped. Example: two String children holding a and
								// b give the list [a, b], and an empty String element adds an
								// empty string.
								if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
								{
									string text = reader.ReadString();
									diagnostics.Add(text);
								}
																				
								// For a self-closing <Diagnostics/> this holds on the first pass,
								// so the list stays empty.
								if(reader.LocalName == "Diagnostics" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}
										
								reader.Read();
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "Warnings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							while(true)
							{
								// Same pattern as Diagnostics: each types-namespace String under
								// Warnings adds its text in order.
								if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
								{
									string text = reader.ReadString();
									warnings.Add(text);
								}
																				
								if(reader.LocalName == "Warnings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}
										
								reader.Read();
							}
						}
						
						// Tested on every node, including the start tag, so
						// <GetMessageTrackingReportResponse/> ends the loop with only the
						// attribute read.
						if(reader.LocalName == "GetMessageTrackingReportResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
								
						reader.Read();
					}
				}
			}
		}					
		
		public MessageTrackingReport MessageTrackingReport
		{
			get{return messageTrackingReport;}
		}
		
		public IList<string> Diagnostics
		{
			get{return diagnostics;}
		}
		
		public IList<string> Warnings
		{
			get{return warnings;}
		}
	}
}
