/*
 * Builds a GetServerTimeZones result by reading an XML response stream once, inside the
 * constructor, with a forward-only XmlTextReader. Parse walks every node in the stream. A
 * ServerVersionInfo element fills the version data. The response element starts a nested loop that
 * picks up the status fields inherited from Response and hands each TimeZoneDefinition child to
 * that type's own reader-based constructor. The collected definitions are exposed through a
 * property that returns the same list the parser filled.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to a GetServerTimeZones operation
    /// </summary>
    public class GetServerTimeZonesResponse : Response
    {
        /// <summary>
        /// Starts empty and only grows during Parse, so a response without a TimeZoneDefinitions
        /// element yields an empty list rather than null.
        /// </summary>
        private IList<TimeZoneDefinition> timeZoneDefinitions = new List<TimeZoneDefinition>();
       

        /// <summary>
        /// Blocks creation from outside, so every instance comes from the stream constructor and
        /// has been parsed.
        /// </summary>
        private GetServerTimeZonesResponse()
        {

        }

        internal GetServerTimeZonesResponse(Stream stream)
        {
            // All fields are set before the constructor returns, so malformed XML surfaces here as
            // an XmlException from the reader.
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // Ignore makes the reader skip a DOCTYPE declaration instead of throwing on it, which
            // is what Prohibit would do.
            reader.DtdProcessing = DtdProcessing.Ignore;

            while(reader.Read())
            {
                // Version info is matched in the types namespace, but the response element is
                // matched in the messages namespace, so a correct local name in the other
                // namespace is passed over.
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "GetServerTimeZonesResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // A missing or empty attribute leaves responseClass at whatever value the base
                    // class gave it.
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    if (responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }
                    
                    // Runs from the response start tag to its end tag. The first pass sees the
                    // start tag itself, so an empty <GetServerTimeZonesResponse/> exits at once
                    // through the end check below. Each pass tests the current node and then
                    // advances one node with Read.
                    while(true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // ReadString leaves the reader on the closing MessageText tag, which
                            // the Read at the bottom of the loop steps over.
                            message = reader.ReadString();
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
                            xmlMessage = reader.ReadInnerXml();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "TimeZoneDefinitions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Repeats the same pattern one level down: each pass checks for a
                            // types-namespace TimeZoneDefinition, then for the end of the
                            // container, then reads one node. For <TimeZoneDefinitions/>, the
                            // first pass fails the child test and meets IsEmptyElement, so no
                            // definitions are added.
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "TimeZoneDefinition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // The constructor reads from the shared reader, so the node it
                                    // leaves the reader on decides what the checks below see next.
                                    TimeZoneDefinition timeZoneDefinition = new TimeZoneDefinition(reader, "TimeZoneDefinition");
                                    // Definitions are appended in document order, and a second
                                    // TimeZoneDefinitions container would add to this same list.
                                    timeZoneDefinitions.Add(timeZoneDefinition);
                                }

                                if (reader.LocalName == "TimeZoneDefinitions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }

                        // This check comes after the branches because ReadInnerXml moves past the
                        // MessageXml element. If that element is the last child, the reader lands
                        // on this end tag, and the check catches it before Read would skip it.
                        if (reader.LocalName == "GetServerTimeZonesResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                        
                        reader.Read();
                    }
                }
            }
        }

  

        /// <summary>
        /// Gets a collection that contains the time zone definitions returned by the GetServerTimeZones operation
        /// </summary>
        public IList<TimeZoneDefinition> TimeZoneDefinitions
        {
            get
            {
                // Returns the live list, not a copy, so a caller's changes are visible to later
                // readers of the property.
                return timeZoneDefinitions;
            }
        }    
    }
}
