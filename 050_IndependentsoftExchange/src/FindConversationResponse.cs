/*
 * Parses a whole FindConversation reply from a response stream into the shared Response fields and
 * the conversation results. The outer loop reads the stream to its end and picks up
 * ServerVersionInfo wherever it appears. An inner loop handles the FindConversationResponse
 * element: its ResponseClass attribute, status text and code, highlight terms, paging numbers and
 * conversations. Each nested list loop and each child parser advances the same reader, so every
 * loop checks for its own end tag before calling Read again. Terms and conversations are matched
 * in the types namespace, while their wrapper elements are matched in the messages namespace.
 */
using Crestron.SimplSharp;
using System.Xml;

using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class FindConversationResponse : Response
    {
        /// <summary>
        /// Both counts stay 0 when the server leaves out their elements or sends them empty.
        /// </summary>
        private int totalConversationsInView;
        private int indexedOffset;
        /// <summary>
        /// Start empty, so callers get an empty list rather than null when the reply has no
        /// conversations or terms.
        /// </summary>
        private IList<Conversation> conversations = new List<Conversation>();
        private IList<HighlightTerm> highlightTerms = new List<HighlightTerm>();

        /// <summary>
        /// Private, so an instance can only be created from a response stream.
        /// </summary>
        private FindConversationResponse()
        {
        }

        internal FindConversationResponse(System.IO.Stream stream)
        {
            Parse(stream);
        }

        private void Parse(System.IO.Stream stream)
        {
            // The reader wraps the caller's stream and is not closed here, so the stream's
            // lifetime stays with the caller.
            XmlTextReader reader = new XmlTextReader(stream);

            while (reader.Read())
            {
                // Handled at any depth, and its parser advances the shared reader past the
                // element.
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "FindConversationResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Read while the reader is still on the start tag, because attributes are not
                    // available once it moves on. An empty attribute leaves the inherited default.
                    string responseClassText = reader.GetAttribute("ResponseClass");

                    if (responseClassText != null && responseClassText.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassText);
                    }

                    // Walks the children of FindConversationResponse until its end tag or a
                    // self-closing form. ReadString and ReadInnerXml move past each child they
                    // consume.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            message = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string code = reader.ReadString();
                            responseCode = EnumUtil.ParseResponseCode(code);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            descriptiveLinkKey = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Keeps the raw inner markup as a string instead of parsing it.
                            xmlMessage = reader.ReadInnerXml();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "HighlightTerms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Each Term is parsed by HighlightTerm from the shared reader. The
                            // loop ends on the HighlightTerms end tag or when that element is
                            // self-closing.
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "Term" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    HighlightTerm term = new HighlightTerm(reader);
                                    highlightTerms.Add(term);
                                }

                                if (reader.LocalName == "HighlightTerms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "TotalConversationsInView" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Non-numeric text makes int.Parse throw, which aborts the whole
                            // response parse.
                            string tempTotalConversationsInView = reader.ReadString();

                            if (tempTotalConversationsInView != null && tempTotalConversationsInView.Length > 0)
                            {
                                totalConversationsInView = int.Parse(tempTotalConversationsInView);
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "IndexedOffset" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string tempIndexedOffset = reader.ReadString();

                            if (tempIndexedOffset != null && tempIndexedOffset.Length > 0)
                            {
                                indexedOffset = int.Parse(tempIndexedOffset);
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "Conversations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Adds one Conversation per child in document order. A self-closing
                            // Conversations leaves the list empty.
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "Conversation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    Conversation conversation = new Conversation(reader);
                                    conversations.Add(conversation);
                                }

                                if (reader.LocalName == "Conversations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }

                        // After this break, the outer Read loop keeps consuming the rest of the
                        // stream, such as the envelope's closing tags.
                        if (reader.LocalName == "FindConversationResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
            }
        }

        public IList<Conversation> Conversations
        {
            get { return conversations; }
        }

        public IList<HighlightTerm> HighlightTerms
        {
            get { return highlightTerms; }
        }

        public int TotalConversationsInView
        {
            get { return totalConversationsInView; }
        }

        public int IndexedOffset
        {
            get { return indexedOffset; }
        }
    }
}
