/*
 * Parses the XML reply to a room list request into a list of Mailbox objects. The work is done in
 * three nested loops. The outer loop walks the whole stream and catches ServerVersionInfo. The
 * middle loop covers the response element and reads its status children. The innermost loop covers
 * RoomLists and turns each Address element into a Mailbox. Each inner loop stops on its own
 * element's end tag and hands control back to the loop that encloses it.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class GetRoomListsResponse : Response
	{
		/// <summary>
		/// Filled only from Address elements inside RoomLists; it stays empty when there are none.
		/// </summary>
		private IList<Mailbox> mailboxes = new List<Mailbox>();

		/// <summary>
		/// Private, leaving the stream constructor as the only way to get an instance.
		/// </summary>
		private GetRoomListsResponse()
		{
			
		}

		/// <summary>
		/// Parses immediately, so a returned object already holds all values; XML errors propagate
		/// from here.
		/// </summary>
		internal GetRoomListsResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// No resolver means external DTDs or entities in the reply are never loaded.
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetRoomListsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					String response = reader.GetAttribute("ResponseClass");

					// An absent or empty ResponseClass attribute leaves the inherited value alone.
					if (response != null && response.Length > 0)
					{
                        this.responseClass = EnumUtil.ParseResponseClass(response);
					}

					// The first pass sits on the response start tag, which no branch matches. A
					// self-closed response element ends the loop at once; otherwise Read steps
					// into its children.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							message = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string roomListResponse = reader.ReadString();
							// The ResponseCode text goes to ParseResponseCode even when empty.
							responseCode = EnumUtil.ParseResponseCode(roomListResponse);
						}
						else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							descriptiveLinkKey = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							xmlMessage = reader.ReadInnerXml();
						}
						else if (reader.IsStartElement() && reader.LocalName == "RoomLists" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							// Entered on the RoomLists start tag, so an empty <RoomLists/> hits
							// the end check on its first pass.
							while (true)
							{
								if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
								{
									// The element name goes to Mailbox along with the reader;
									// GetRoomsResponse passes "Room" to the same constructor.
									Mailbox mailbox = new Mailbox(reader, "Address");
									mailboxes.Add(mailbox);
								}

								// Breaking leaves the reader on the RoomLists closing tag; the
								// middle loop's end check fails there and its Read moves on.
								if (reader.LocalName == "RoomLists" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}

								reader.Read();
							}
						}

						// Ends the middle loop at the response's closing tag, after which the
						// outer loop reads on to the end of the stream.
						if (reader.LocalName == "GetRoomListsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
			}
		}

		/// <summary>
		/// Returns the stored list itself rather than a copy.
		/// </summary>
		public IList<Mailbox> Mailboxes
		{
			get
			{
				return mailboxes;
			}
		}
	}		
}
