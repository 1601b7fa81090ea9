/*
 * Builds an item search result from an XML response message that is read forward only through an
 * XmlTextReader. Parse fills the status fields inherited from Response, the optional
 * HighlightTerms list and the RootFolder paging attributes. It then reads either the Items
 * children, turning each into the Item subtype named by its element, or the GroupedItems children
 * of Groups. Generic Item and Message elements become Journal or Note when their ItemClass matches
 * exactly. The reader must start on the FindItemResponseMessage element, and parsing ends at that
 * element's end tag, or at the element itself if it is empty; the read-only properties expose the
 * results afterwards.
 */
using System.Collections.Generic;
using Independentsoft.Exchange;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a FindItemResponse object.
    /// </summary>
    public class FindItemResponse : Response
    {
        /// <summary>
        /// Paging attributes of RootFolder; each keeps its default 0 or false when the attribute is
        /// missing or empty, so a 0 cannot distinguish an absent value from an explicit zero.
        /// </summary>
        private int indexedPagingOffset;
        private int numeratorOffset;
        private int absoluteDenominator;
        private bool includesLastItemInRange;
        private int totalItemsInView;
        /// <summary>
        /// The three lists are created up front and only appended to by Parse, so the properties
        /// never return null; a response that has only Items leaves Groups empty, and the reverse
        /// also holds.
        /// </summary>
        private IList<HighlightTerm> highlightTerms = new List<HighlightTerm>();
        private IList<Item> items = new List<Item>();
        private IList<Group> groups = new List<Group>();

        /// <summary>
        /// Private so that instances come only from the internal reader constructor, which always
        /// runs Parse.
        /// </summary>
        private FindItemResponse()
        {
        }

        internal FindItemResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Uses nested loops, one per element level; each loop tests the current node, checks for
        /// its own end tag, then calls Read. All the loops share one reader, and every element
        /// constructor called here reads from it, so the loop's position after a constructor
        /// returns depends on where that constructor leaves the reader. IsStartElement skips
        /// whitespace and comments before each name test.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // Read from the current node before any Read call, which is why the reader must
            // already be on the response message element; a missing or empty attribute leaves
            // responseClass unchanged.
            string responseClassValue = reader.GetAttribute("ResponseClass");

            if (responseClassValue != null && responseClassValue.Length > 0)
            {
                responseClass = EnumUtil.ParseResponseClass(responseClassValue);
            }

            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // ReadString collects the text content and leaves the reader on the closing
                    // tag, where the end-of-message test below does not match, so the loop
                    // advances normally.
                    message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string responseCodeText = reader.ReadString();
                    // Converted from its text form through EnumUtil, the same helper used for
                    // ResponseClass.
                    responseCode = EnumUtil.ParseResponseCode(responseCodeText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Keeps the element's content as raw markup rather than as text.
                    xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "HighlightTerms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Collects each Term child into highlightTerms. Term is in the types namespace
                    // while HighlightTerms itself is in the messages namespace, so both namespace
                    // checks must stay as written. An empty <HighlightTerms/> ends this loop on
                    // its first pass with no terms added.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Term" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            HighlightTerm term = new HighlightTerm(reader);
                            highlightTerms.Add(term);
                        }

                        if (reader.LocalName == "HighlightTerms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "RootFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string indexedPagingOffsetV = reader.GetAttribute("IndexedPagingOffset");
                    string numeratorOffsetV = reader.GetAttribute("NumeratorOffset");
                    string absoluteDenominatorV = reader.GetAttribute("AbsoluteDenominator");
                    string includesLastItemInRangeV = reader.GetAttribute("IncludesLastItemInRange");
                    string totalItemsInViewV = reader.GetAttribute("TotalItemsInView");

                    if (indexedPagingOffsetV != null && indexedPagingOffsetV.Length > 0)
                    {
                        // Example: IndexedPagingOffset="50" with TotalItemsInView="250" stores 50
                        // and 250. Text such as "abc", or a value above Int32.MaxValue, makes
                        // int.Parse throw instead of being skipped, which aborts the whole parse.
                        indexedPagingOffset = int.Parse(indexedPagingOffsetV);
                    }

                    if (numeratorOffsetV != null && numeratorOffsetV.Length > 0)
                    {
                        numeratorOffset = int.Parse(numeratorOffsetV);
                    }

                    if (absoluteDenominatorV != null && absoluteDenominatorV.Length > 0)
                    {
                        absoluteDenominator = int.Parse(absoluteDenominatorV);
                    }

                    if (includesLastItemInRangeV != null && includesLastItemInRangeV.Length > 0)
                    {
                        // bool.Parse accepts only "true" or "false" in any letter case; a value
                        // such as "1" throws FormatException.
                        includesLastItemInRange = bool.Parse(includesLastItemInRangeV);
                    }

                    if (totalItemsInViewV != null && totalItemsInViewV.Length > 0)
                    {
                        totalItemsInView = int.Parse(totalItemsInViewV);
                    }

                    // Scans RootFolder's children until its end tag, or stops on the first pass
                    // when RootFolder is empty. Only the Items and Groups children are handled,
                    // and either may be absent.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // A generic Item is parsed first, and its ItemClass then
                                    // decides whether it is re-wrapped. The string comparison is
                                    // exact and case-sensitive, so "IPM.Activity" becomes a
                                    // Journal, but "IPM.Activity.Custom" or "ipm.activity" stays a
                                    // plain Item.
                                    Item item = new Item(reader);

                                    if (item.ItemClass == "IPM.Activity")
                                    {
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
                                    // Message elements follow the same ItemClass rule as Item
                                    // elements. A Message whose class is "IPM.StickyNote" is
                                    // stored as a Note built from that Message, not as the Message
                                    // itself.
                                    Message item = new Message(reader);

                                    if (item.ItemClass == "IPM.Activity")
                                    {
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
                                else if (reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // Each remaining element name maps to exactly one Item subtype
                                    // with no ItemClass check, so the element name alone decides
                                    // the type. For example, CalendarItem yields an Appointment,
                                    // and ReplyToItem yields a ReplyItem.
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
                                    AcceptSharingInvitation item = new AcceptSharingInvitation(reader);
                                    items.Add(item);
                                }

                                // Ends the Items scan at its end tag, or at once for an empty
                                // <Items/>. The reader stays on the Items node, which the
                                // RootFolder test below does not match, so scanning continues.
                                if (reader.LocalName == "Items" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "Groups" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            while (true)
                            {
                                // Each GroupedItems element becomes one Group built from the
                                // shared reader; grouped results go to groups, never to items.
                                if (reader.IsStartElement() && reader.LocalName == "GroupedItems" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    Group group = new Group(reader);
                                    groups.Add(group);
                                }

                                if (reader.LocalName == "Groups" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }

                        // Ends the RootFolder scan at its end tag, or for an empty RootFolder, and
                        // hands control back to the outer loop.
                        if (reader.LocalName == "RootFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Outer exit: an end tag or an empty message element finishes the parse. Any other
                // node falls through to Read.
                if (reader.LocalName == "FindItemResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        break;
                    }
                }

                // Every other node, including unrecognised elements and their contents, is passed
                // over one node at a time.
                reader.Read();
            }
        }

        /// <summary>
        /// Gets IndexedPagingOffset.
        /// </summary>
        public int IndexedPagingOffset
        {
            get { return indexedPagingOffset; }
        }

        /// <summary>
        /// Gets NumeratorOffset.
        /// </summary>
        public int NumeratorOffset
        {
            get { return numeratorOffset; }
        }

        /// <summary>
        /// Gets AbsoluteDenominator.
        /// </summary>
        public int AbsoluteDenominator
        {
            get { return absoluteDenominator; }
        }

        /// <summary>
        /// Gets IncludesLastItemInRange.
        /// </summary>
        public bool IncludesLastItemInRange
        {
            get { return includesLastItemInRange; }
        }

        /// <summary>
        /// Gets TotalItemsInView.
        /// </summary>
        public int TotalItemsInView
        {
            get { return totalItemsInView; }
        }

        /// <summary>
        /// Gets the list of Item.
        /// </summary>
        public IList<Item> Items
        {
            // Returns the internal list itself, so changes made by the caller alter this
            // response's contents.
            get { return items; }
        }

        /// <summary>
        /// Gets the list of Group.
        /// </summary>
        public IList<Group> Groups
        {
            get { return groups; }
        }

        /// <summary>
        /// Gets the list of HighlightTerm.
        /// </summary>
        public IList<HighlightTerm> HighlightTerms
        {
            get { return highlightTerms; }
        }
    }
}
