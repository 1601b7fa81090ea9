/*
 * Parses a whole non-indexable item details reply stream with one flat loop. Unlike the other
 * responses, the status elements are matched wherever they occur in the stream, not only inside a
 * response element, and a later match overwrites an earlier one. The
 * GetNonIndexableItemDetailsResponse start tag supplies only the ResponseClass attribute. Items
 * and FailedMailboxes containers, both in the types namespace, each get a nested loop that builds
 * one object per matching child and appends it in document order until the container closes. The
 * loop ends when the stream is exhausted.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class GetNonIndexableItemDetailsResponse : Response
	{
	    /// <summary>
	    /// Both lists start empty and are only appended to, so the properties never return null;
	    /// they stay empty if the reply lacks the matching container.
	    /// </summary>
	    private IList<NonIndexableItemDetail> items = new List<NonIndexableItemDetail>();
	    private IList<FailedMailbox> failedMailboxes = new List<FailedMailbox>();

		private GetNonIndexableItemDetailsResponse()
		{
			
		}
		
		internal GetNonIndexableItemDetailsResponse(Stream stream)
		{ 
			Parse(stream);
		}
		
		private void Parse(Stream stream)
		{					
			XmlTextReader reader = new XmlTextReader(stream);
			// No resolver means external resources such as DTDs referenced by the reply are not
			// fetched.
			reader.XmlResolver = null;
			
			while (reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetNonIndexableItemDetailsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// Only the attribute is read here; the element's children are reached by later
					// passes of the same outer loop.
					string strResponseClass = reader.GetAttribute("ResponseClass");

					// A missing or empty attribute, e.g. ResponseClass="", keeps the inherited
					// response class.
					if (strResponseClass != null && strResponseClass.Length > 0)
					{
						responseClass = EnumUtil.ParseResponseClass(strResponseClass);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// Matched anywhere in the stream, since no loop bounds it to the response
					// element; the last MessageText seen is kept.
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
				else if (reader.IsStartElement() && reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						// Each NonIndexableItemDetail is built from the reader at its start tag,
						// one list entry per element, duplicates included.
						if (reader.IsStartElement() && reader.LocalName == "NonIndexableItemDetail" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							NonIndexableItemDetail item = new NonIndexableItemDetail(reader);
							items.Add(item);
						}

						// For <Items/> the start tag is empty, so this breaks on the first pass
						// and the list stays empty; after the break the outer Read moves past the
						// container.
						if (reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "FailedMailboxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						// Each FailedMailbox child in the types namespace becomes one list entry,
						// in document order.
						if (reader.IsStartElement() && reader.LocalName == "FailedMailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							FailedMailbox failedMailbox = new FailedMailbox(reader);
							failedMailboxes.Add(failedMailbox);
						}

						// Also true on a self-closing <FailedMailboxes/>, leaving the list empty.
						if (reader.LocalName == "FailedMailboxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
			}
		}					
		
		
		public IList<NonIndexableItemDetail> Items
		{
			get{return items;}
		}
		
		public IList<FailedMailbox> FailedMailboxes
		{
			get{return failedMailboxes;}
		}
	}
}
