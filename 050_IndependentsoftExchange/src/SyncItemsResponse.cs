/*
 * Turns the XML reply of an Exchange item-sync call into a response object, reading the stream
 * once, forward only, inside the internal constructor. Parse scans for a ServerVersionInfo element
 * and for each SyncFolderItemsResponseMessage element. For each message it fills the base Response
 * status fields and the sync state. It then walks the Changes block through nested loops that each
 * end on their own closing tag. Created and updated items are built as typed item objects, deleted
 * items become ItemId values, and read-flag changes are collected, into four lists the read-only
 * properties hand back as the same instances.
 */
using System.Collections;
using Independentsoft.Exchange;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents SyncItems operation response.
	/// </summary>
	public class SyncItemsResponse : Response
	{
		/// <summary>
		/// Text of the SyncState element from the last response message read; it stays null when
		/// the reply carries no SyncState.
		/// </summary>
		private string state;
		/// <summary>
		/// Set only when an IncludesLastItemInRange element has non-empty text, so it reads false
		/// when that element is absent or empty.
		/// </summary>
		private bool includesLastItemInRange;

		/// <summary>
		/// Created at declaration, so every list property returns an empty list rather than null
		/// when the reply has no Changes; entries can be any Item subclass that Parse builds,
		/// stored as Item.
		/// </summary>
		private IList<Item> createdItems = new List<Item>();
		/// <summary>
		/// Filled the same way as createdItems, but from the Update blocks; duplicates are kept if
		/// the reply repeats an item.
		/// </summary>
		private IList<Item> updatedItems = new List<Item>();
		/// <summary>
		/// Only identifiers are kept for deletions, one per ItemId element inside a Delete block,
		/// in document order.
		/// </summary>
		private IList<ItemId> deletedItems = new List<ItemId>();
		/// <summary>
		/// One entry per ReadFlagChange element found directly inside Changes.
		/// </summary>
		private IList<ReadFlagChange> readFlagChangedItems = new List<ReadFlagChange>();

        /// <summary>
        /// Keeps the parameterless constructor private, so outside this class an instance can only
        /// come from the internal stream constructor, which always runs Parse.
        /// </summary>
        private SyncItemsResponse()
		{
		}

        /// <summary>
        /// Parses eagerly: the whole reply is consumed here, and any exception thrown while
        /// reading, such as an XmlException or a FormatException from bool.Parse, leaves the
        /// constructor and no object is returned.
        /// </summary>
        internal SyncItemsResponse(Stream stream)
        {
            Parse(stream);
        }

        /// <summary>
        /// Every nested loop uses the same pattern: act on the current node if it is a known start
        /// element, stop if it is the closing tag (or empty form) of the element that opened the
        /// loop, otherwise call Read and look again. Unknown elements are therefore passed over
        /// node by node rather than skipped as whole subtrees.
        /// </summary>
        private void Parse(System.IO.Stream stream)
        {
            // Reads the stream as it arrives; nothing is buffered, so the order of checks below
            // decides which element gets handled at each position.
            XmlTextReader reader = new XmlTextReader(stream);
            // With DTD processing prohibited, a reply that contains a DOCTYPE makes Read throw an
            // XmlException instead of processing the DTD.
            reader.DtdProcessing = DtdProcessing.Prohibit;

            // Outer scan over the whole document; it ends when Read returns false at the end of
            // the stream.
            while (reader.Read())
            {
                // Matched at any depth, but only in the types namespace; a ServerVersionInfo
                // element under another namespace is ignored.
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Assigns the base Response field; if the element appeared twice, the later
                    // one would replace the earlier.
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "SyncFolderItemsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // ResponseClass is an attribute, so it is read while the reader is still on
                    // the message's start tag, before the inner loop moves it.
                    string responseClassString = reader.GetAttribute("ResponseClass");

                    // A missing or empty attribute leaves responseClass at whatever value it
                    // already held rather than resetting it.
                    if (responseClassString != null && responseClassString.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassString);
                    }

                    // On entry the reader is on the SyncFolderItemsResponseMessage start tag
                    // itself, so the first pass matches none of the child names and only the end
                    // check below can act; an empty <SyncFolderItemsResponseMessage/> breaks out
                    // at once.
                    while (true)
                    {
                        // IsStartElement first moves past whitespace, comments and processing
                        // instructions to the next content node, so each check below may advance
                        // the reader before testing the name.
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // ReadString gathers the element's text and leaves the reader on the
                            // closing tag, which the loop's Read then steps past.
                            message = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string responseCodeString = reader.ReadString();
                            // The code text is converted by EnumUtil; how it treats an unknown
                            // code depends on ParseResponseCode.
                            responseCode = EnumUtil.ParseResponseCode(responseCodeString);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Stored as plain text in the base Response field.
                            descriptiveLinkKey = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // ReadInnerXml keeps the inner markup as a string and moves the reader
                            // past the MessageXml closing tag, so the Read at the loop bottom
                            // starts from the node after it.
                            xmlMessage = reader.ReadInnerXml();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "SyncState" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Later SyncState elements overwrite earlier ones, so with several
                            // response messages only the last value survives.
                            state = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "IncludesLastItemInRange" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // The element text is read whole; for example "true" parses to true,
                            // while an empty element leaves the field unchanged.
                            string includesLastItemInRangeString = reader.ReadString();

                            if (includesLastItemInRangeString != null && includesLastItemInRangeString.Length > 0)
                            {
                                // bool.Parse accepts "True" or "False" in any letter case with
                                // surrounding whitespace and throws FormatException for anything
                                // else, which propagates out of the constructor.
                                includesLastItemInRange = bool.Parse(includesLastItemInRangeString);
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "Changes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // The Changes loop dispatches on Create, Update, Delete and
                            // ReadFlagChange children; for example
                            // <Changes><Create><Message/></Create><Delete><ItemId/></Delete></Changes>
                            // yields one created item and one deleted id.
                            while (true)
                            {
                                // Create, Update and Delete belong to the types namespace, while
                                // Changes itself is in the messages namespace; the end checks
                                // below test each in its own namespace.
                                if (reader.IsStartElement() && reader.LocalName == "Create" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // Walks every node under Create; the first pass sees the
                                    // Create tag itself and only leaves early if Create is empty.
                                    while (true)
                                    {
                                        // A generic Item element may still stand for a journal or
                                        // sticky note, so its ItemClass is examined before it is
                                        // stored.
                                        if (reader.IsStartElement() && reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // The constructor receives the reader on the item's
                                            // start tag and reads the item's content from it; the
                                            // loop then continues from wherever that constructor
                                            // leaves the reader.
                                            Item createdItem = new Item(reader);

                                            // The comparison is exact and case-sensitive, so only
                                            // "IPM.Activity" becomes a Journal; for example
                                            // "ipm.activity" stays a plain Item.
                                            if (createdItem.ItemClass == "IPM.Activity")
                                            {
                                                // The parsed Item is passed to the Journal
                                                // constructor and the Journal is stored in its
                                                // place, so callers can test for Journal on list
                                                // entries.
                                                Journal journalItem = new Journal(createdItem);
                                                createdItems.Add(journalItem);
                                            }
                                            else if (createdItem.ItemClass == "IPM.StickyNote")
                                            {
                                                // Same conversion as above, producing a Note for the
                                                // "IPM.StickyNote" class.
                                                Note noteItem = new Note(createdItem);
                                                createdItems.Add(noteItem);
                                            }
                                            else
                                            {
                                                // Any other ItemClass, including null, keeps the
                                                // plain Item.
                                                createdItems.Add(createdItem);
                                            }
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // Message elements get the same ItemClass check as
                                            // Item, so a Message whose class is "IPM.Activity" or
                                            // "IPM.StickyNote" ends up stored as a Journal or Note
                                            // rather than as a Message.
                                            Message createdItem = new Message(reader);

                                            if (createdItem.ItemClass == "IPM.Activity")
                                            {
                                                Journal journalItem = new Journal(createdItem);
                                                createdItems.Add(journalItem);
                                            }
                                            else if (createdItem.ItemClass == "IPM.StickyNote")
                                            {
                                                Note noteItem = new Note(createdItem);
                                                createdItems.Add(noteItem);
                                            }
                                            else
                                            {
                                                createdItems.Add(createdItem);
                                            }
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // The element names here differ from the type names in
                                            // places: CalendarItem builds an Appointment, PostItem
                                            // a Post, ReplyToItem a ReplyItem, ReplyAllToItem a
                                            // ReplyAllItem and CancelCalendarItem a CancelItem.
                                            Appointment createdItem = new Appointment(reader);
                                            // From this branch onward the element name alone fixes
                                            // the type; ItemClass is not consulted.
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Contact createdItem = new Contact(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "DistributionList" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            DistributionList createdItem = new DistributionList(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingMessage createdItem = new MeetingMessage(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingRequest createdItem = new MeetingRequest(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingResponse createdItem = new MeetingResponse(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingCancellation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingCancellation createdItem = new MeetingCancellation(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "Task" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Task createdItem = new Task(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "PostItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Post createdItem = new Post(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ReplyItem createdItem = new ReplyItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ForwardItem createdItem = new ForwardItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ReplyAllItem createdItem = new ReplyAllItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            AcceptItem createdItem = new AcceptItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            TentativelyAcceptItem createdItem = new TentativelyAcceptItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            DeclineItem createdItem = new DeclineItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            CancelItem createdItem = new CancelItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            RemoveItem createdItem = new RemoveItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            SuppressReadReceipt createdItem = new SuppressReadReceipt(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            PostReplyItem createdItem = new PostReplyItem(reader);
                                            createdItems.Add(createdItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // The last recognised element name; any other child of
                                            // Create is passed over and adds nothing to the list.
                                            AcceptSharingInvitation createdItem = new AcceptSharingInvitation(reader);
                                            createdItems.Add(createdItem);
                                        }

                                        // Exit test for the Create block: the reader sits on
                                        // </Create>, or on an empty <Create/>, which has no
                                        // closing tag and so would otherwise never match.
                                        if (reader.LocalName == "Create" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                        {
                                            break;
                                        }

                                        // Advances one node; when this loop breaks, the reader is
                                        // left on the Create closing tag, and the Changes loop's
                                        // own Read moves past it.
                                        reader.Read();
                                    }
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "Update" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // Mirrors the Create loop node for node, with the same
                                    // element-to-type mapping and ItemClass conversions, but
                                    // appends to updatedItems and ends on the Update closing tag.
                                    while (true)
                                    {
                                        if (reader.IsStartElement() && reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // As in the Create branch, the constructor reads the
                                            // item from the reader positioned on its start tag.
                                            Item updatedItem = new Item(reader);

                                            // Same exact ItemClass test as for created items, so
                                            // an updated journal entry comes back as a Journal.
                                            if (updatedItem.ItemClass == "IPM.Activity")
                                            {
                                                Journal journalItem = new Journal(updatedItem);
                                                updatedItems.Add(journalItem);
                                            }
                                            else if (updatedItem.ItemClass == "IPM.StickyNote")
                                            {
                                                Note noteItem = new Note(updatedItem);
                                                updatedItems.Add(noteItem);
                                            }
                                            else
                                            {
                                                updatedItems.Add(updatedItem);
                                            }
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // Updated Message elements also go through the
                                            // ItemClass check before they are stored.
                                            Message updatedItem = new Message(reader);

                                            if (updatedItem.ItemClass == "IPM.Activity")
                                            {
                                                Journal journalItem = new Journal(updatedItem);
                                                updatedItems.Add(journalItem);
                                            }
                                            else if (updatedItem.ItemClass == "IPM.StickyNote")
                                            {
                                                Note noteItem = new Note(updatedItem);
                                                updatedItems.Add(noteItem);
                                            }
                                            else
                                            {
                                                updatedItems.Add(updatedItem);
                                            }
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // CalendarItem again maps to Appointment here.
                                            Appointment updatedItem = new Appointment(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Contact updatedItem = new Contact(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "DistributionList" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            DistributionList updatedItem = new DistributionList(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingMessage updatedItem = new MeetingMessage(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingRequest updatedItem = new MeetingRequest(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingResponse updatedItem = new MeetingResponse(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "MeetingCancellation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            MeetingCancellation updatedItem = new MeetingCancellation(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "Task" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Task updatedItem = new Task(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "PostItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Post updatedItem = new Post(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ReplyItem updatedItem = new ReplyItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ForwardItem updatedItem = new ForwardItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ReplyAllItem updatedItem = new ReplyAllItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            AcceptItem updatedItem = new AcceptItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            TentativelyAcceptItem updatedItem = new TentativelyAcceptItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            DeclineItem updatedItem = new DeclineItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            CancelItem updatedItem = new CancelItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            RemoveItem updatedItem = new RemoveItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            SuppressReadReceipt updatedItem = new SuppressReadReceipt(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            PostReplyItem updatedItem = new PostReplyItem(reader);
                                            updatedItems.Add(updatedItem);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            AcceptSharingInvitation updatedItem = new AcceptSharingInvitation(reader);
                                            updatedItems.Add(updatedItem);
                                        }

                                        // Same end rule as for Create: stop on </Update> or on an
                                        // empty <Update/>.
                                        if (reader.LocalName == "Update" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                        {
                                            break;
                                        }

                                        // Each pass moves exactly one node, so nested elements
                                        // inside an unrecognised child are visited and ignored one
                                        // at a time.
                                        reader.Read();
                                    }
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "Delete" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // Collects only ItemId elements; any other child of Delete is
                                    // passed over.
                                    while (true)
                                    {
                                        if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // The element name is passed along with the reader;
                                            // each ItemId element adds one entry, so three ItemId
                                            // elements give three entries in order.
                                            ItemId deletedId = new ItemId(reader, "ItemId");
                                            deletedItems.Add(deletedId);
                                        }

                                        // Stops on </Delete> or an empty <Delete/>, leaving
                                        // deletedItems unchanged in the empty case.
                                        if (reader.LocalName == "Delete" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                        {
                                            break;
                                        }
                                        
                                        reader.Read();
                                    }
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "ReadFlagChange" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // A ReadFlagChange has no wrapping block here, so each element
                                    // is read in one step by its constructor and added straight
                                    // away.
                                    ReadFlagChange readFlagChange = new ReadFlagChange(reader);
                                    readFlagChangedItems.Add(readFlagChange);
                                }

                                // Stops only on the Changes closing tag or an empty <Changes/>;
                                // the closing tags of Create, Update and Delete reached after
                                // their loops break do not match here and are stepped past by the
                                // Read below.
                                if (reader.LocalName == "Changes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                // Moves on to the next child of Changes after a block has been
                                // handled or a node ignored.
                                reader.Read();
                            }
                        }

                        // Ends the message loop on its closing tag or an empty element; control
                        // returns to the outer scan, so a later response message would be parsed
                        // too, overwriting the state fields and adding to the same lists.
                        if (reader.LocalName == "SyncFolderItemsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        // Steps to the next node inside the response message; after Changes this
                        // is normally the Changes closing tag, which matches nothing above.
                        reader.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the synchronization state.
        /// </summary>
        public string State
		{
			// Returns the SyncState text as read; null when the reply carried none.
			get
			{
				return state;
			}
		}

		/// <summary>
		/// False unless the reply contained an IncludesLastItemInRange element whose text parsed as
		/// true.
		/// </summary>
		public bool IncludesLastItemInRange
		{
			// Plain field read; the value is fixed once the constructor has finished parsing.
			get
			{
				return includesLastItemInRange;
			}
		}

		/// <summary>
		/// Returns the same list object Parse filled, not a copy, so adding or removing entries
		/// through it changes what later callers of this property see.
		/// </summary>
		public IList<Item> CreatedItems
		{
			get
			{
				// Entries keep their runtime types, for example Appointment or Note, even though
				// the list is typed as Item.
				return createdItems;
			}
		}

		/// <summary>
		/// Live list of updated items, shared with the instance in the same way as CreatedItems.
		/// </summary>
		public IList<Item> UpdatedItems
		{
			get
			{
				// Empty rather than null when the reply contained no Update block.
				return updatedItems;
			}
		}

		/// <summary>
		/// Live list of identifiers from Delete blocks; empty when nothing was deleted.
		/// </summary>
		public IList<ItemId> DeletedItems
		{
			get
			{
				// Holds ItemId values only; the deleted items' contents are not part of the reply
				// this code reads.
				return deletedItems;
			}
		}

		/// <summary>
		/// Live list of read-flag changes in document order; empty when the reply has no
		/// ReadFlagChange elements.
		/// </summary>
		public IList<ReadFlagChange> ReadFlagChangedItems
		{
			get
			{
				// Returns the field directly, so this is the same instance on every call.
				return readFlagChangedItems;
			}
		}
	}
}
