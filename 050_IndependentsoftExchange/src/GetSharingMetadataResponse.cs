/*
 * Parses a GetSharingMetadata XML response stream during construction into two lists, plus the
 * status fields inherited from Response. Parse reads the stream forward; ServerVersionInfo fills
 * the version data, and the response element opens a loop over its children. Inside that loop, two
 * nested loops of the same shape walk the EncryptedSharedFolderDataCollection and
 * InvalidRecipients containers. They hand each types-namespace child to its own reader-based
 * constructor and append the result. All of these steps share the one XmlTextReader, so every
 * nested constructor moves the same reader position. The two properties return the lists the
 * parser filled.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to a GetSharingMetadata operation
    /// </summary>
    public class GetSharingMetadataResponse : Response
    {
        /// <summary>
        /// Filled from EncryptedSharedFolderDataCollection; stays empty, not null, when that
        /// container is absent or empty.
        /// </summary>
        private IList<EncryptedSharedFolderData> encryptedSharedFolderDataList = new List<EncryptedSharedFolderData>();
        /// <summary>
        /// Filled from InvalidRecipients; likewise empty, not null, when none are reported.
        /// </summary>
        private IList<InvalidRecipient> invalidRecipients = new List<InvalidRecipient>();


        /// <summary>
        /// Blocks creation from outside, so every instance has been parsed from a stream.
        /// </summary>
        private GetSharingMetadataResponse()
        {

        }

        internal GetSharingMetadataResponse(Stream stream)
        {
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // Ignore makes the reader skip a DOCTYPE declaration instead of processing it or
            // throwing on it.
            reader.DtdProcessing = DtdProcessing.Ignore;

            while(reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "GetSharingMetadataResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // A missing or empty attribute leaves responseClass at the base class value.
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    if (responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }
                    
                    // Runs from the response start tag to its end tag, testing the current node
                    // and then reading one node. An empty <GetSharingMetadataResponse/> stops on
                    // the first pass through the end check below.
                    while(true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            message = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string value = reader.ReadString();
                            // The ResponseCode text is passed to EnumUtil.ParseResponseCode as
                            // read, even when it is empty.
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
                        else if (reader.IsStartElement() && reader.LocalName == "EncryptedSharedFolderDataCollection" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Each pass checks for a child, then for the container's end, then
                            // reads one node. For an empty <EncryptedSharedFolderDataCollection/>,
                            // the first pass fails the child test and meets IsEmptyElement, so the
                            // list is left unchanged.
                            while(true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "EncryptedSharedFolderData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // The constructor reads from the shared reader, and the node
                                    // it stops on is the one the end check below sees.
                                    EncryptedSharedFolderData encryptedSharedFolderData = new EncryptedSharedFolderData(reader);
                                    // Items are appended in document order, and a repeated
                                    // container would add to the same list.
                                    encryptedSharedFolderDataList.Add(encryptedSharedFolderData);
                                }

                                // On exit the reader sits on the container's end tag (or on its
                                // empty element). The response-level end check then fails, and
                                // Read moves on to the next sibling.
                                if (reader.LocalName == "EncryptedSharedFolderDataCollection" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "InvalidRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Has the same shape as the loop above. Because each container is
                            // matched by name on whatever node the outer loop reaches, the two
                            // containers can appear in either order.
                            while(true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "InvalidRecipient" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // Only InvalidRecipient elements in the types namespace are
                                    // taken; other children are stepped over one node at a time.
                                    InvalidRecipient invalidRecipient = new InvalidRecipient(reader);
                                    // Recipients are appended in document order.
                                    invalidRecipients.Add(invalidRecipient);
                                }

                                if (reader.LocalName == "InvalidRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }

                        // This is tested after the branches, so the loop still stops when
                        // ReadInnerXml has just moved the reader onto this end tag.
                        if (reader.LocalName == "GetSharingMetadataResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                        
                        reader.Read();
                    }
                }
            }
        }

      
        /// <summary>
        /// Gets a collection of encrypted shared folder data
        /// </summary>
        public IList<EncryptedSharedFolderData> EncryptedSharedFolderDataList
        {
            get
            {
                // Returns the live list, not a copy, so a caller's changes remain visible through
                // this property.
                return encryptedSharedFolderDataList;
            }
        }


        /// <summary>
        /// Gets a collection of invalid recipients for the GetSharingMetadata operation
        /// </summary>
        public IList<InvalidRecipient> InvalidRecipients
        {
            get
            {
                // Returns the live list, not a copy, so a caller's changes remain visible through
                // this property.
                return invalidRecipients;
            }
        }    
    }
}
