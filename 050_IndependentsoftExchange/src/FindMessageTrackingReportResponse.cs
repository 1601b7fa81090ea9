/*
 * Parses a message-tracking search response from a raw XML stream into diagnostic strings and
 * search results, alongside the status fields inherited from Response. The stream constructor
 * hands off to Parse, which reads the whole stream once. A types-namespace ServerVersionInfo is
 * handed to its own parser wherever it appears. Each messages-namespace
 * FindMessageTrackingReportResponse element starts an inner scan that fills the status fields and
 * both lists until that element closes. The lists fill in document order, and the properties
 * return those same instances.
 */
using System;
using System.Collections.Generic;

using System.Xml;

using System.IO;

namespace Independentsoft.Exchange
{
    public class FindMessageTrackingReportResponse : Response
    {
        /// <summary>
        /// Text of each types:String child of Diagnostics, in document order; stays empty when the
        /// response has no Diagnostics element.
        /// </summary>
        IList<string> diagnostics = new List<string>();
        /// <summary>
        /// One entry per MessageTrackingSearchResult element, each built by that type's reader
        /// constructor.
        /// </summary>
        IList<MessageTrackingSearchResult> messageTrackingSearchResults = new List<MessageTrackingSearchResult>();

        /// <summary>
        /// Private, so instances come only from a parsed stream.
        /// </summary>
        private FindMessageTrackingReportResponse()
        {
        }

        internal FindMessageTrackingReportResponse(Stream stream)
        {
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // With no resolver, the reader does not fetch external DTDs or entities that the
            // response text might reference.
            reader.XmlResolver = null;

            // Visits every node of the stream and ends only when Read returns false at end of
            // input, not at any particular element.
            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "FindMessageTrackingReportResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string responseClass = reader.GetAttribute("ResponseClass");

                    // ResponseClass is set only when the attribute is present and non-empty;
                    // otherwise the inherited default stays.
                    if (responseClass != null && responseClass.Length > 0)
                    {
                        base.responseClass = EnumUtil.ParseResponseClass(responseClass);
                    }

                    // Each pass tests the current node against the known children, then checks for
                    // the response's closing node, then advances one node. The closing check runs
                    // on whatever node a handler such as ReadString left the reader on.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            base.message = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string value = reader.ReadString();
                            responseCode = EnumUtil.ParseResponseCode(value);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            descriptiveLinkKey = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // ReadInnerXml keeps the MessageXml content as markup text instead of
                            // parsing it into fields.
                            xmlMessage = reader.ReadInnerXml();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "Diagnostics" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Collects strings until the Diagnostics end tag. The IsEmptyElement
                            // test also stops at a self-closing <Diagnostics/>, which has no end
                            // tag, so the loop does not run on past it.
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    string entry = reader.ReadString();
                                    diagnostics.Add(entry);
                                }

                                if (reader.LocalName == "Diagnostics" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MessageTrackingSearchResults" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "MessageTrackingSearchResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // The result is built from the shared reader at its current
                                    // position and appended in document order.
                                    MessageTrackingSearchResult messageTrackingSearchResult = new MessageTrackingSearchResult(reader);
                                    messageTrackingSearchResults.Add(messageTrackingSearchResult);
                                }

                                // Same stop rule as Diagnostics: the container's end tag, or a
                                // self-closing container with no results.
                                if (reader.LocalName == "MessageTrackingSearchResults" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                                {
                                    break;
                                }

                                reader.Read();
                            }

                        }

                        // Ends the inner scan at this response's end tag or when the element is
                        // self-closing; the outer loop then carries on through the rest of the
                        // stream.
                        if (reader.LocalName == "FindMessageTrackingReportResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
            }
        }

        public IList<string> Diagnostics
        {
            get
            {
                return diagnostics;
            }
        }

        public IList<MessageTrackingSearchResult> MessageTrackingSearchResults
        {
            get
            {
                return messageTrackingSearchResults;
            }
        }
    }
}
