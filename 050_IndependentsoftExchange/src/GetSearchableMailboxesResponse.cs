/*
 * Turns the XML reply to a searchable mailboxes request into an object. Parse runs from the
 * internal constructor and scans the stream with a single forward-only reader. Status elements and
 * ServerVersionInfo fill inherited fields wherever they occur. Each SearchableMailbox element in
 * the types namespace inside the SearchableMailboxes container is built from the reader and
 * collected, in order, into the list returned by SearchableMailboxes.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class GetSearchableMailboxesResponse : Response
	{
		/// <summary>
		/// Stays empty when the reply has no container or an empty one; repeated containers add to
		/// the same list.
		/// </summary>
		private IList<SearchableMailbox> searchableMailboxes = new List<SearchableMailbox>();

		/// <summary>
		/// Private, so an instance can't be made without parsing a stream.
		/// </summary>
		private GetSearchableMailboxesResponse()
		{
			
		}

		/// <summary>
		/// The constructor parses right away; XmlException from bad input reaches the caller.
		/// </summary>
		internal GetSearchableMailboxesResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver, external DTDs or entities in the reply aren't loaded.
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetSearchableMailboxesResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					String responseClass = reader.GetAttribute("ResponseClass");

					// Without a non-empty ResponseClass attribute the inherited value is left
					// untouched; the status children are read by later passes of this loop.
					if (responseClass != null && responseClass.Length > 0)
					{
                        this.responseClass = EnumUtil.ParseResponseClass(responseClass);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string response = reader.ReadString();
                    responseCode = EnumUtil.ParseResponseCode(response);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// MessageXml is kept as its raw inner markup text.
					xmlMessage = reader.ReadInnerXml();
				}				
				else if (reader.IsStartElement() && reader.LocalName == "SearchableMailboxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// Begins on the container's start tag, which isn't an item, so the first pass
					// reaches the end check and a self-closed container stops the loop
					// immediately.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "SearchableMailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// The SearchableMailbox constructor consumes its element from the
							// shared reader.
							SearchableMailbox mailbox = new SearchableMailbox(reader);
							searchableMailboxes.Add(mailbox);
						}

						// After the closing tag is matched, the outer loop's Read carries on past
						// it.
						if (reader.LocalName == "SearchableMailboxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}				
			}
		}

		/// <summary>
		/// Hands out the internal list itself, not a copy.
		/// </summary>
		public IList<SearchableMailbox> SearchableMailboxes
		{
			get
			{
				return searchableMailboxes;
			}
		}
	}		
}
