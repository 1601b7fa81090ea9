/*
 * Parses a whole keyword mailbox statistics response from a raw stream, creating its own
 * XmlTextReader rather than taking one positioned by a caller. It reads every node to the end of
 * the document. Along the way it picks up ServerVersionInfo and, inside the response message
 * element, the status fields and a MailboxStatisticsSearchResult. Result exposes that result,
 * which stays null if no such element appears.
 */
using Independentsoft.Exchange;
using System.Xml;
using System.IO;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a FindMailboxStatisticsByKeywordsResponse object.
    /// </summary>
    public class FindMailboxStatisticsByKeywordsResponse : Response
    {
        /// <summary>
        /// Null until a MailboxStatisticsSearchResult element is parsed; each such element
        /// overwrites it, so the last one wins.
        /// </summary>
        private MailboxStatisticsSearchResult result;

        private FindMailboxStatisticsByKeywordsResponse()
        {
        }

        /// <summary>
        /// The XmlTextReader built in Parse reads the stream forward from its current position.
        /// </summary>
        internal FindMailboxStatisticsByKeywordsResponse(Stream stream)
        {
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // Prohibiting DTDs and clearing the XmlResolver stop the reader from processing
            // document type declarations or fetching external resources; a document that contains
            // a DTD makes the reader throw XmlException instead.
            reader.DtdProcessing = DtdProcessing.Prohibit;
            reader.XmlResolver = null;

            // This outer loop runs to the end of the stream, so nodes before and after the
            // response message are also examined. After the inner loop breaks, reading simply
            // continues from there.
            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "FindMailboxStatisticsByKeywordsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    if (responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }

                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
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
                            xmlMessage = reader.ReadInnerXml();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "MailboxStatisticsSearchResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            result = new MailboxStatisticsSearchResult(reader);
                        }

                        // Inner exit at the message's end tag, or at an empty message element;
                        // control then returns to the outer Read.
                        if (reader.LocalName == "FindMailboxStatisticsByKeywordsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Gets MailboxStatisticsSearchResult.
        /// </summary>
        public MailboxStatisticsSearchResult Result
        {
            get { return result; }
        }
    }
}
