/*
 * Reads one response message from an XML reader into a response object: the ResponseClass
 * attribute, message text, response code, descriptive link key, raw message XML and a list of
 * returned items. Parse walks the reader forward node by node until it reaches the end tag of the
 * element it started on, or returns at once if that element is self-closing. Inside an Items
 * element, an inner loop matches each child element by local name in the types namespace to an
 * item class constructor, and each constructor reads its own element from the same shared reader.
 * Generic Item and Message elements are rewrapped as Journal or Note when their item class calls
 * for it.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Base abstract class for response types that contain item information.
    /// </summary>
    public class ItemInfoResponse : Response
    {
		/// <summary>
		/// Filled in document order by Parse. It starts as an empty list, so Items is never null
		/// and stays empty when the response has no Items element.
		/// </summary>
		private IList<Item> items = new List<Item>();

		private ItemInfoResponse()
		{
		}

        internal ItemInfoResponse(XmlTextReader reader, String startLocalName)
		{
			Parse(reader, startLocalName);
		}

		private void Parse(XmlTextReader reader, String startLocalName)
		{
			// GetAttribute reads the node the reader is on now, so this must run before any Read
			// call. The reader therefore has to be positioned on the startLocalName element when
			// the constructor is called.
			String responseClass = reader.GetAttribute("ResponseClass");

            // A missing or empty attribute leaves responseClass at whatever value it already held,
            // instead of passing an empty string to the parser.
            if (responseClass != null && responseClass.Length > 0)
			{
				this.responseClass = EnumUtil.ParseResponseClass(responseClass);
			}

			// Each pass tests the current node against the known child elements and then advances
			// one node. ReadString and ReadInnerXml move the reader themselves, so the checks that
			// follow see wherever those calls left it.
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					this.message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					String elementValue = reader.ReadString();
					this.responseCode = EnumUtil.ParseResponseCode(elementValue);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					this.descriptiveLinkKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// The markup is kept as a raw string. ReadInnerXml also moves the reader past
					// this element's end tag.
					this.xmlMessage = reader.ReadInnerXml();
				}
				//items
				else if (reader.IsStartElement() && reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// Each item constructor gets the shared reader and advances it through its own
					// element. After that, the end-of-Items test and the Read call at the bottom
					// of this loop move on to the next sibling.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// The element is first parsed as a plain Item, and its ItemClass then
							// picks the final type. For example, an Item element whose ItemClass
							// is ItemClass.Note is stored as a Note built from that parsed item,
							// not as the base Item.
							Item item = new Item(reader);
							
							if (item.ItemClass == ItemClass.Journal)
							{
								Journal journal = new Journal(item);
								items.Add(journal);
							}
							else if (item.ItemClass == ItemClass.Note)
							{
								Note note = new Note(item);
								items.Add(note);						
							}
							else
							{
								items.Add(item);
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// Same rewrapping as for Item: a Message with the Journal or Note
							// class becomes that type, and any other class value is stored as a
							// Message.
							Message message = new Message(reader);
							
							if (message.ItemClass == ItemClass.Journal)
							{
								Journal journal = new Journal(message);
								items.Add(journal);
							}
							else if (message.ItemClass == ItemClass.Note)
							{
								Note note = new Note(message);
								items.Add(note);						
							}
							else
							{
								items.Add(message);
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// This and each later element name maps to one type with no further
							// conversion. A child element whose name matches none of the branches
							// is passed over node by node by the Read call below.
							Appointment appointment = new Appointment(reader);
							items.Add(appointment);
						}
						else if (reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Contact contact = new Contact(reader);
							items.Add(contact);
						}
						else if (reader.IsStartElement() && reader.LocalName == "DistributionList" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							DistributionList distributionList = new DistributionList(reader);
							items.Add(distributionList);
						}
						else if (reader.IsStartElement() && reader.LocalName == "MeetingMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							MeetingMessage meetingMessage = new MeetingMessage(reader);
							items.Add(meetingMessage);
						}
						else if (reader.IsStartElement() && reader.LocalName == "MeetingRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							MeetingRequest meetingRequest = new MeetingRequest(reader);
							items.Add(meetingRequest);
						}
						else if (reader.IsStartElement() && reader.LocalName == "MeetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							MeetingResponse meetingResponse = new MeetingResponse(reader);
							items.Add(meetingResponse);
						}
						else if (reader.IsStartElement() && reader.LocalName == "MeetingCancellation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							MeetingCancellation meetingCancellation = new MeetingCancellation(reader);
							items.Add(meetingCancellation);
						}
						else if (reader.IsStartElement() && reader.LocalName == "Task" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Task task = new Task(reader);
							items.Add(task);
						}
						else if (reader.IsStartElement() && reader.LocalName == "PostItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Post post = new Post(reader);
							items.Add(post);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ReplyItem replyItem = new ReplyItem(reader);
							items.Add(replyItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ForwardItem forwardItem = new ForwardItem(reader);
							items.Add(forwardItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ReplyAllItem replyAllItem = new ReplyAllItem(reader);
							items.Add(replyAllItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							AcceptItem acceptItem = new AcceptItem(reader);
							items.Add(acceptItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							TentativelyAcceptItem tentativelyAcceptItem = new TentativelyAcceptItem(reader);
							items.Add(tentativelyAcceptItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							DeclineItem declineItem = new DeclineItem(reader);
							items.Add(declineItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							CancelItem cancelItem = new CancelItem(reader);
							items.Add(cancelItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							RemoveItem removeItem = new RemoveItem(reader);
							items.Add(removeItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							SuppressReadReceipt suppressReadReceipt = new SuppressReadReceipt(reader);
							items.Add(suppressReadReceipt);
						}
						else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PostReplyItem postReplyItem = new PostReplyItem(reader);
							items.Add(postReplyItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							AcceptSharingInvitation acceptSharingInvitation = new AcceptSharingInvitation(reader);
							items.Add(acceptSharingInvitation);
						}

						// Stops on the closing Items tag, or at once when Items is self-closing. A
						// self-closing element has no end tag, so without the IsEmptyElement test
						// the loop would read on past it.
						if (reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}

				// Same exit rule for the outer element. An end tag breaks out of the loop, and a
				// self-closing element returns because it has no content to read. Both cases leave
				// the reader on that element for the caller.
				if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}


		/// <summary>Returned items.</summary>
        public IList<Item> Items
        {
            // Returns the list held in the field, so changes a caller makes to it also change the
            // items this response holds.
            get { return items; }
        }
    }
}
