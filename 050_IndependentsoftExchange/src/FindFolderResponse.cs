/*
 * Builds a folder search result from an XML response message that is read forward only through an
 * XmlTextReader. The internal constructor hands the reader to Parse. Parse reads the status fields
 * inherited from Response, then the RootFolder paging attributes, then each folder element inside
 * Folders, creating the matching Folder subtype for each one. Parsing stops at the end tag of the
 * FindFolderResponseMessage element, or at that element itself if it is empty, so the reader must
 * already be on that element when the constructor runs. The read-only properties then expose the
 * stored values and list.
 */
using System.Collections.Generic;
using Independentsoft.Exchange;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a FindFolderResponse object.
    /// </summary>
    public class FindFolderResponse : Response
    {
        /// <summary>
        /// Paging values copied from the RootFolder attributes; each stays 0 (or false) when its
        /// attribute is absent or empty, so a 0 here cannot tell a missing attribute from an
        /// explicit zero.
        /// </summary>
        private int indexedPagingOffset;
        private int numeratorOffset;
        private int absoluteDenominator;
        private bool includesLastItemInRange;
        private int totalItemsInView;
        /// <summary>
        /// Created at construction and only appended to by Parse in document order, so Folders
        /// returns an empty list rather than null when no folder elements appear.
        /// </summary>
        private IList<Folder> folders = new List<Folder>();

        /// <summary>
        /// Private so that instances come only from the internal reader constructor, which always
        /// runs Parse.
        /// </summary>
        private FindFolderResponse()
        {
        }

        internal FindFolderResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Walks the reader with nested loops, one per element level: each loop tests the current
        /// node against known names and namespaces, checks for its own closing element, then calls
        /// Read. IsStartElement moves past whitespace and comments to content, so the name checks
        /// see elements rather than text. Unrecognised nodes are simply read past.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // ResponseClass is taken from the current node before any Read call, so the caller
            // must position the reader on the response message element; a missing or empty
            // attribute leaves responseClass unchanged.
            string responseClassValue = reader.GetAttribute("ResponseClass");

            if (responseClassValue != null && responseClassValue.Length > 0)
            {
                responseClass = EnumUtil.ParseResponseClass(responseClassValue);
            }

            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // ReadString collects the element's text and leaves the reader on its closing
                    // tag, where the end-of-message test below does not match, so the loop
                    // advances normally.
                    message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string responseCodeText = reader.ReadString();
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
                else if (reader.IsStartElement() && reader.LocalName == "RootFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string indexedPagingOffsetV = reader.GetAttribute("IndexedPagingOffset");
                    string numeratorOffsetV = reader.GetAttribute("NumeratorOffset");
                    string absoluteDenominatorV = reader.GetAttribute("AbsoluteDenominator");
                    string includesLastItemInRangeV = reader.GetAttribute("IncludesLastItemInRange");
                    string totalItemsInViewV = reader.GetAttribute("TotalItemsInView");

                    if (indexedPagingOffsetV != null && indexedPagingOffsetV.Length > 0)
                    {
                        // int.Parse throws FormatException for non-numeric text and
                        // OverflowException beyond Int32 range, so one bad attribute aborts the
                        // whole parse. Example: IndexedPagingOffset="10" stores 10, while an
                        // absent NumeratorOffset leaves 0.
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

                    // Scans RootFolder's content until its closing tag, or stops on the first pass
                    // if RootFolder is written as an empty element.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Folders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            while (true)
                            {
                                // Each folder constructor receives the shared reader and reads
                                // from it, so this loop resumes from wherever that constructor
                                // left the reader. The element name picks the subtype, but all are
                                // stored in the same IList<Folder>, so callers must check the
                                // runtime type to tell a CalendarFolder from a plain Folder.
                                if (reader.IsStartElement() && reader.LocalName == "Folder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    Folder folder = new Folder(reader);
                                    folders.Add(folder);
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "CalendarFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    CalendarFolder folder = new CalendarFolder(reader);
                                    folders.Add(folder);
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "ContactsFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    ContactsFolder folder = new ContactsFolder(reader);
                                    folders.Add(folder);
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "TasksFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    TasksFolder folder = new TasksFolder(reader);
                                    folders.Add(folder);
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "SearchFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    SearchFolder folder = new SearchFolder(reader);
                                    folders.Add(folder);
                                }

                                // Ends the Folders scan at its end tag, or at once for an empty
                                // <Folders/>. The reader stays on the Folders node, which the
                                // RootFolder test below does not match, so the outer scan
                                // continues.
                                if (reader.LocalName == "Folders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }

                        if (reader.LocalName == "RootFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Outer exit: the end tag of the response message, or the start node when the
                // whole message is an empty element; any other node is advanced past by one Read.
                if (reader.LocalName == "FindFolderResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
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
        /// Gets the list of Folder.
        /// </summary>
        public IList<Folder> Folders
        {
            get { return folders; }
        }
    }
}
