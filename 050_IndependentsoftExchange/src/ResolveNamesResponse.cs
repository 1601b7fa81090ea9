/*
 * Reads a name-resolution response from a stream into one object. Parse walks the whole document
 * once and stores the server version, the per-message status fields inherited from Response, the
 * paging attributes of the resolution set and one Resolution per match. Nested loops move a single
 * XmlTextReader forward. Each inner loop stops on its container's end tag or self-closing tag, so
 * the outer loop resumes after that container. Values absent from the XML stay at their defaults:
 * zero, false and an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class ResolveNamesResponse : Response
    {
        private int indexedPagingOffset;
        private int numeratorOffset;
        private int absoluteDenominator;
        private bool includesLastItemInRange;
        private int totalItemsInView;
        /// <summary>
        /// Only Parse fills this list. If the stream holds several response messages, their
        /// resolutions all accumulate here in document order.
        /// </summary>
        private IList<Resolution> resolutions = new List<Resolution>();

        /// <summary>
        /// Without a public parameterless constructor, instances come only from a parsed stream.
        /// </summary>
        private ResolveNamesResponse()
        {
        }

        internal ResolveNamesResponse(Stream stream)
        {
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // With the resolver set to null, the reader does not fetch external DTDs or entities
            // that the response references.
            reader.XmlResolver = null;

            // Reads to the end of the stream and passes over every element other than the two
            // matched names.
            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResolveNamesResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // The attribute must be read while the reader is still on the message's start
                    // tag, because the inner loop moves past it. A missing or empty attribute
                    // leaves responseClass unchanged.
                    string responseClassString = reader.GetAttribute("ResponseClass");

                    if (responseClassString != null && responseClassString.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassString);
                    }

                    // Starts on the message's own start tag and runs until its matching end tag,
                    // or stops at once if the element is self-closing, so only this message's
                    // children are examined.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // ReadString leaves the reader on the MessageText end tag, and the
                            // Read at the bottom of the loop then steps past it.
                            message = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string responseCodeString = reader.ReadString();
                            responseCode = EnumUtil.ParseResponseCode(responseCodeString);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            descriptiveLinkKey = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Keeps the raw inner markup of MessageXml as a string instead of
                            // parsing it.
                            xmlMessage = reader.ReadInnerXml();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ResolutionSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // The five paging attributes are taken from the ResolutionSet start
                            // tag before the reader moves into its children. For example,
                            // IndexedPagingOffset="0" and TotalItemsInView="3" yield 0 and 3.
                            // Attributes left out keep their previous values, and a non-numeric or
                            // non-boolean value makes int.Parse or bool.Parse throw, which ends
                            // the parse.
                            string indexedPagingOffsetString = reader.GetAttribute("IndexedPagingOffset");
                            string numeratorOffsetString = reader.GetAttribute("NumeratorOffset");
                            string absoluteDenominatorString = reader.GetAttribute("AbsoluteDenominator");
                            string includesLastItemInRangeString = reader.GetAttribute("IncludesLastItemInRange");
                            string totalItemsInViewString = reader.GetAttribute("TotalItemsInView");

                            if (indexedPagingOffsetString != null && indexedPagingOffsetString.Length > 0)
                            {
                                indexedPagingOffset = int.Parse(indexedPagingOffsetString);
                            }

                            if (numeratorOffsetString != null && numeratorOffsetString.Length > 0)
                            {
                                numeratorOffset = int.Parse(numeratorOffsetString);
                            }

                            if (absoluteDenominatorString != null && absoluteDenominatorString.Length > 0)
                            {
                                absoluteDenominator = int.Parse(absoluteDenominatorString);
                            }

                            if (includesLastItemInRangeString != null && includesLastItemInRangeString.Length > 0)
                            {
                                includesLastItemInRange = bool.Parse(includesLastItemInRangeString);
                            }

                            if (totalItemsInViewString != null && totalItemsInViewString.Length > 0)
                            {
                                totalItemsInView = int.Parse(totalItemsInViewString);
                            }

                            // Walks the children of ResolutionSet and hands each Resolution start
                            // tag in the types namespace to the Resolution constructor, which
                            // reads from the current position. A self-closing ResolutionSet breaks
                            // on the first pass and adds nothing.
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "Resolution" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    Resolution item = new Resolution(reader);
                                    resolutions.Add(item);
                                }

                                if (reader.LocalName == "ResolutionSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }


                        // Checked after every branch, including the ResolutionSet branch, which
                        // leaves the reader on the ResolutionSet end tag. That tag does not match
                        // here, so the Read below moves on.
                        if (reader.LocalName == "ResolveNamesResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
            }
        }

        public int IndexedPagingOffset
        {
            get
            {
                return indexedPagingOffset;
            }
        }

        public int NumeratorOffset
        {
            get
            {
                return numeratorOffset;
            }
        }

        public int AbsoluteDenominator
        {
            get
            {
                return absoluteDenominator;
            }
        }

        public bool IncludesLastItemInRange
        {
            get
            {
                return includesLastItemInRange;
            }
        }

        public int TotalItemsInView
        {
            get
            {
                return totalItemsInView;
            }
        }

        /// <summary>
        /// Returns the live list, so callers see and can change the same collection that Parse
        /// filled.
        /// </summary>
        public IList<Resolution> Resolutions
        {
            get
            {
                return resolutions;
            }
        }
    }
}
