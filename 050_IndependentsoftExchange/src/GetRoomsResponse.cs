/*
 * Reads the XML reply to a rooms request. The internal constructor calls Parse, whose outer loop
 * scans the whole stream and catches ServerVersionInfo. Once the response element is reached, a
 * nested loop reads its status children. A third loop inside Rooms turns each Room element into a
 * Mailbox and appends it to the list exposed by Mailboxes. Each nested loop exits on its own
 * closing tag and returns control to the loop around it.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class GetRoomsResponse : Response
	{
		/// <summary>
		/// Holds one Mailbox per Room element, in reply order; it is empty if the reply lists no
		/// rooms.
		/// </summary>
		private IList<Mailbox> mailboxes = new List<Mailbox>();

		/// <summary>
		/// Private, so only a parsed stream can produce a response.
		/// </summary>
		private GetRoomsResponse()
		{
			
		}

		/// <summary>
		/// Parsing runs inside the constructor; XmlException from malformed input escapes to the
		/// caller.
		/// </summary>
		internal GetRoomsResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// External DTDs or entities referenced by the reply are not resolved.
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetRoomsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					String response = reader.GetAttribute("ResponseClass");

					// The response class is only overwritten when the attribute has text.
					if (response != null && response.Length > 0)
					{
                        responseClass = EnumUtil.ParseResponseClass(response);
					}

					// The first pass is on the response start tag, which no branch handles. If
					// that tag is self-closed the end check breaks immediately; otherwise Read
					// descends into its children.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							message = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string roomsResponse = reader.ReadString();
							responseCode = EnumUtil.ParseResponseCode(roomsResponse);
						}
						else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							descriptiveLinkKey = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							xmlMessage = reader.ReadInnerXml();
						}
						else if (reader.IsStartElement() && reader.LocalName == "Rooms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							// Starts on the Rooms start tag, so a self-closed <Rooms/> ends the
							// loop on the first pass with nothing added.
							while (true)
							{
								if (reader.IsStartElement() && reader.LocalName == "Room" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
								{
									// The constructor is told the element is named "Room" and
									// reads it from the shared reader.
									Mailbox mailbox = new Mailbox(reader, "Room");
									mailboxes.Add(mailbox);
								}

								// On the Rooms closing tag this breaks; the enclosing end check
								// doesn't match that tag, so the next Read continues with the
								// response's children.
								if (reader.LocalName == "Rooms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}

								reader.Read();
							}
						}

						// The closing tag of the response ends the middle loop; the outer loop
						// keeps reading until the stream is done.
						if (reader.LocalName == "GetRoomsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
			}
		}

		/// <summary>
		/// Callers receive the internal list, so changes to it are visible here.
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
