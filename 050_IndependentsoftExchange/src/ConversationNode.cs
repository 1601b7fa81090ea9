/*
 * Holds one node of a conversation: its Internet message id, the id of its parent message, and the
 * items it contains, all parsed from a ConversationNode element. Parse walks the reader node by
 * node until the ConversationNode end tag. Inside Items, it maps each recognised element name to
 * the matching item type, whose constructor reads the element from the same reader, and appends
 * the result in document order. Generic Item and Message elements are then re-typed by ItemClass,
 * so journal entries and sticky notes come back as Journal and Note objects. Parsed values are
 * exposed through getters only.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class ConversationNode
    {
        /// <summary>
        /// Stays null when the node has no InternetMessageId element; the parent id below behaves
        /// the same way.
        /// </summary>
        private string internetMessageId;
        private string parentInternetMessageId;
        /// <summary>
        /// Declared as IList&lt;Item&gt;, so every type added in Parse is an Item type; the list
        /// starts empty and stays empty for a node without items.
        /// </summary>
        private IList<Item> items = new List<Item>();

        private ConversationNode()
        {
        }

        /// <summary>
        /// Expects the reader on the ConversationNode start element. It returns with the reader on
        /// that element's end tag, or on the element itself when the tag is self-closing.
        /// </summary>
        internal ConversationNode(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Every branch tests both the local name and the types namespace, so elements with the
        /// same name in another namespace are ignored.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {

            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    internetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentInternetMessageId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    parentInternetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Inner loop over the children of Items. It ends on the Items end tag, or at
                    // once for a self-closing Items element, and the outer loop then resumes from
                    // there.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Item reads its element from the shared reader, and the loop carries
                            // on from wherever that leaves the reader.
                            Item item = new Item(reader);

                            // ItemClass is compared by exact, case-sensitive equality, so
                            // "IPM.Activity" becomes a Journal, but a value such as
                            // "IPM.Activity.Custom" does not match and stays a plain Item.
                            if (item.ItemClass == "IPM.Activity")
                            {
                                // Journal is built from the item already parsed and is not given
                                // the reader, so the element is read only once; the Note branch
                                // works the same way.
                                Journal journal = new Journal(item);
                                items.Add(journal);
                            }
                            else if (item.ItemClass == "IPM.StickyNote")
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
                            // Message elements get the same ItemClass re-typing as Item, so a
                            // message whose class is "IPM.StickyNote" is returned as a Note rather
                            // than a Message.
                            Message message = new Message(reader);

                            if (message.ItemClass == "IPM.Activity")
                            {
                                Journal journal = new Journal(message);
                                items.Add(journal);
                            }
                            else if (message.ItemClass == "IPM.StickyNote")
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
                            // Element names are not always class names. CalendarItem maps to
                            // Appointment, PostItem to Post, ReplyToItem to ReplyItem,
                            // ReplyAllToItem to ReplyAllItem and CancelCalendarItem to CancelItem.
                            Appointment item = new Appointment(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Contact item = new Contact(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DistributionList" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            DistributionList item = new DistributionList(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MeetingMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // This branch and the branches below choose a type by element name
                            // alone; their ItemClass is never inspected.
                            MeetingMessage item = new MeetingMessage(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MeetingRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            MeetingRequest item = new MeetingRequest(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MeetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            MeetingResponse item = new MeetingResponse(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MeetingCancellation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            MeetingCancellation item = new MeetingCancellation(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "Task" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Task item = new Task(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "PostItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Post item = new Post(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ReplyItem item = new ReplyItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ForwardItem item = new ForwardItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ReplyAllItem item = new ReplyAllItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            AcceptItem item = new AcceptItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            TentativelyAcceptItem item = new TentativelyAcceptItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            DeclineItem item = new DeclineItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            CancelItem item = new CancelItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            RemoveItem item = new RemoveItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            SuppressReadReceipt item = new SuppressReadReceipt(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            PostReplyItem item = new PostReplyItem(reader);
                            items.Add(item);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Elements inside Items that match none of these names produce no
                            // item, and the loop simply reads past them.
                            AcceptSharingInvitation item = new AcceptSharingInvitation(reader);
                            items.Add(item);
                        }

                        // Checked after the dispatch and before Read, so the loop stops on the
                        // Items end tag instead of reading past it.
                        if (reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();

                    }
                }

                // The same pattern one level up: the loop ends on the node's end tag, and
                // ConversationItemResponse then calls Read to move past it.
                if (reader.LocalName == "ConversationNode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }

		public string InternetMessageId
		{
			get {return internetMessageId;}
		}

        public string ParentInternetMessageId
        {
            get { return parentInternetMessageId; }
        }

		/// <summary>
		/// Returns the live list in document order; entries may be of any type created in Parse.
		/// </summary>
		public IList<Item> Items
		{
			get {return items;}
		}
    }
}
