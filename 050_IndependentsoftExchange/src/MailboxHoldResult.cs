/*
 * Builds a read-only mailbox hold result from an XmlTextReader that is positioned inside the
 * response. Parse walks the nodes one by one and keeps the HoldId and Query text. It hands each
 * MailboxHoldStatus element to that class's own parser, which reads through that element's end tag
 * before this loop goes on. Any other node is skipped by the Read at the bottom of the loop.
 */
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an  mailbox hold result.
	/// </summary>
	public class MailboxHoldResult
	{
		private string holdId;
		private string query;
		/// <summary>
		/// Starts as an empty list, so the property never returns null and parsing only appends to
		/// it.
		/// </summary>
		private IList<MailboxHoldStatus> mailboxHoldStatuses = new List<MailboxHoldStatus>();

		/// <summary>
		/// Constructs a new MailboxHoldResult.
		/// </summary>
		public MailboxHoldResult()
		{
		}
		
		internal MailboxHoldResult(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "HoldId" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					holdId = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Query" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					query = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MailboxHoldStatuses" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					// This loop takes over the reader until it reaches the MailboxHoldStatuses end
					// tag, or leaves at once if that element is empty. The outer loop therefore
					// never sees the status children.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "MailboxHoldStatus" && reader.NamespaceURI == Constants.TypesNamespace)
						{
							MailboxHoldStatus mailboxHoldStatus = new MailboxHoldStatus(reader);
							mailboxHoldStatuses.Add(mailboxHoldStatus);
						}

						if ((reader.LocalName == "MailboxHoldStatuses" && reader.NamespaceURI == Constants.TypesNamespace) && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				
				// The outer MailboxHoldResult element is matched in the messages namespace, while
				// its children use the types namespace. An empty MailboxHoldResult returns at
				// once, with no further Read.
				if((reader.LocalName == "MailboxHoldResult") && (reader.NamespaceURI == Constants.MessagesNamespace))
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}
				
				reader.Read();    
			}
		}

		/// <summary>
		/// Hold ID 
		/// </summary>
		public string HoldId 
		{
			get{return holdId;}
		}

		/// <summary>
		/// Original Query
		///</summary>
		public string Query
		{
			get{return query;}
		}

		/// <summary>
		/// List of MailboxHoldStatus objects.
		/// </summary>
		public IList<MailboxHoldStatus> MailboxHoldStatuses 
		{
			get{return mailboxHoldStatuses;}
		}
	}
}
