/*
 * Builds a response object from a reply stream by walking every XML node once, filling the
 * inherited response fields and a list of updated item ids from the elements it recognizes. The
 * stream is consumed in the constructor, so an instance is complete as soon as it exists. Elements
 * are matched by local name plus namespace: server version info and item ids come from the types
 * namespace, and the rest from the messages namespace.
 */
using System.IO;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class PerformReminderActionResponse : Response
	{		
		/// <summary>
		/// Filled only by Parse; it stays empty when the reply has no UpdatedItemIds element or
		/// that element is empty.
		/// </summary>
		private System.Collections.Generic.IList<ItemId> itemIds = new System.Collections.Generic.List<ItemId>();

		private PerformReminderActionResponse()
		{		
		}

		internal PerformReminderActionResponse(Stream stream)
		{			
			Parse(stream);
		}

		private void Parse(Stream stream)
		{           	
			XmlTextReader reader = new XmlTextReader(stream);

			while (reader.Read())
			{                                                                     
				// Every branch tests IsStartElement, so end tags and text nodes fall through to
				// the next Read.
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					serverVersionInfo = new ServerVersionInfo(reader);		
				}
				else if (reader.IsStartElement() && reader.LocalName == "PerformReminderActionResponse" && reader.NamespaceURI == ExchangeService.messagesNamespace)
				{
					string responseClassAttribute = reader.GetAttribute("ResponseClass");

					// A missing or empty ResponseClass attribute leaves the inherited value
					// unchanged.
					if (responseClassAttribute != null && responseClassAttribute.Length > 0)
					{
						responseClass = EnumUtil.ParseResponseClass(responseClassAttribute);
					}                   
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == ExchangeService.messagesNamespace)
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == ExchangeService.messagesNamespace)
				{
					string responseCodeValue = reader.ReadString();
					responseCode = EnumUtil.ParseResponseCode(responseCodeValue);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == ExchangeService.messagesNamespace)
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == ExchangeService.messagesNamespace)
				{
					xmlMessage = reader.ReadInnerXml();
				}
				else if (reader.IsStartElement() && reader.LocalName == "UpdatedItemIds" && reader.NamespaceURI == ExchangeService.messagesNamespace)
				{
					// Walks from the UpdatedItemIds start tag to its end tag, adding each ItemId
					// found in the types namespace; an empty UpdatedItemIds ends the loop on the
					// first pass with nothing added.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == ExchangeService.typesNamespace)
						{
							ItemId itemId = new ItemId(reader, "ItemId");
							itemIds.Add(itemId);
						}
							
						if (reader.LocalName == "UpdatedItemIds" && reader.NamespaceURI == ExchangeService.messagesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}                        
								            
						reader.Read();
					}
				}
			}
		}

		public System.Collections.Generic.IList<ItemId> ItemIds
		{
			get
			{
				return this.itemIds;
			}
		}
	}
}
