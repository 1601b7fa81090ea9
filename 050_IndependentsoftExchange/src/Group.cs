/*
 * Builds one group of items from the shared XML reader. The constructor hands the reader to Parse,
 * which walks forward node by node. It keeps the GroupIndex text and, inside Items, turns each
 * recognised child element into the matching item type, appending it to the list in document
 * order. Plain items and messages are checked once more and rewrapped as a journal or a note when
 * their item class calls for it. Parsing leaves the reader on the closing GroupedItems tag, or on
 * an empty GroupedItems element, so the caller carries on from there.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// There is no public constructor, so instances come only from the internal reader constructor,
	/// and Index and Items are read-only from outside.
	/// </summary>
	public class Group
	{
		/// <summary>
		/// Kept as the raw GroupIndex text without parsing it as a number; it stays null if that
		/// element never appears.
		/// </summary>
		private string index;
		/// <summary>
		/// Only Parse fills this list, in document order. The Items getter hands out this same
		/// list, so changes made by callers show up here.
		/// </summary>
		private IList<Item> items = new List<Item>();
		
		/// <summary>
		/// Stops code outside the library from creating an empty group.
		/// </summary>
		private Group()
		{
			
		}

		/// <summary>
		/// Parsing consumes nodes from the caller's reader, so the caller resumes from wherever
		/// Parse stops.
		/// </summary>
		internal Group(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Loops until it meets the GroupedItems end tag or an empty GroupedItems element. Any
		/// other element, including unknown ones, is passed over by the Read at the bottom of the
		/// loop.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "GroupIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The element's text becomes the index exactly as read.
					index = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    // This inner loop stays inside Items. Each pass tests the current node against
                    // the known element names, then checks for the end of Items, then steps on
                    // with Read.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {                  
					        // A generic item is parsed first and only then classified, because its
					        // item class is known only after the element has been read.
					        Item item = new Item(reader);

					        // For example, an Item whose ItemClass is IPM.Activity is stored as a
					        // Journal built from it, and IPM.StickyNote becomes a Note. Any other
					        // class keeps the plain Item.
					        if(item.ItemClass == "IPM.Activity")
					        {
						        Journal journal = new Journal(item);
						        items.Add(journal);
					        }
					        else if(item.ItemClass == "IPM.StickyNote")
					        {
						        Note note = new Note(item);
						        items.Add(note);
					        }
					        else
					        {
						        items.Add(item);
					        }
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        // Messages get the same IPM.Activity and IPM.StickyNote rewrapping as
					        // plain items; any other class keeps the Message object.
					        Message message = new Message(reader);

					        if(message.ItemClass == "IPM.Activity")
					        {
						        Journal journal = new Journal(message);
						        items.Add(journal);
					        }
					        else if(message.ItemClass == "IPM.StickyNote")
					        {
						        Note note = new Note(message);
						        items.Add(note);
					        }
					        else
					        {
						        items.Add(message);
					        }
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        // Each remaining element name maps to one fixed type and is added
					        // without further checks. An element name missing from this chain adds
					        // nothing.
					        Appointment appointment = new Appointment(reader);
					        items.Add(appointment);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        Contact contact = new Contact(reader);
					        items.Add(contact);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "DistributionList" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        DistributionList distributionList = new DistributionList(reader);
					        items.Add(distributionList);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "MeetingMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        MeetingMessage meetingMessage = new MeetingMessage(reader);
					        items.Add(meetingMessage);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "MeetingRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        MeetingRequest meetingRequest = new MeetingRequest(reader);
					        items.Add(meetingRequest);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "MeetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        MeetingResponse meetingResponse = new MeetingResponse(reader);
					        items.Add(meetingResponse);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "MeetingCancellation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        MeetingCancellation meetingCancellation = new MeetingCancellation(reader);
					        items.Add(meetingCancellation);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "Task" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        Task task = new Task(reader);
					        items.Add(task);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "PostItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        Post post = new Post(reader);
					        items.Add(post);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        ReplyItem replyItem = new ReplyItem(reader);
					        items.Add(replyItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        ForwardItem forwardItem = new ForwardItem(reader);
					        items.Add(forwardItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        ReplyAllItem replyAllItem = new ReplyAllItem(reader);
					        items.Add(replyAllItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        AcceptItem acceptItem = new AcceptItem(reader);
					        items.Add(acceptItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        TentativelyAcceptItem tentativelyAcceptItem = new TentativelyAcceptItem(reader);
					        items.Add(tentativelyAcceptItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        DeclineItem declineItem = new DeclineItem(reader);
					        items.Add(declineItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        CancelItem cancelItem = new CancelItem(reader);
					        items.Add(cancelItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        RemoveItem removeItem = new RemoveItem(reader);
					        items.Add(removeItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        SuppressReadReceipt suppressReadReceipt = new SuppressReadReceipt(reader);
					        items.Add(suppressReadReceipt);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        PostReplyItem postReplyItem = new PostReplyItem(reader);
					        items.Add(postReplyItem);
				        }
				        else if(reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				        {
					        AcceptSharingInvitation acceptSharingInvitation = new AcceptSharingInvitation(reader);
					        items.Add(acceptSharingInvitation);
				        }

						// Checked after the dispatch, so the closing Items tag, or an Items
						// element with no children, ends the inner loop. Without this check the
						// inner loop would run on past Items.
						if(reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

                        reader.Read();
                    }
				}

				// Reached after every pass, including right after the Items loop breaks. Only the
				// GroupedItems element ends the group.
				if(reader.LocalName == "GroupedItems" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// On the closing GroupedItems tag, leave the loop with the reader still on it.
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					
					// An empty GroupedItems element has no closing tag to wait for, so parsing
					// stops here.
					if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Null if no GroupIndex element was read.
		/// </summary>
		public string Index
		{
			get
			{
				return index;
			}
		}

		/// <summary>
		/// Never null; the list is empty when Items was missing or held no recognised elements.
		/// </summary>
		public IList<Item> Items
		{
			get
			{
				return items;
			}
		}

	}
}
