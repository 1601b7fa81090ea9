/*
 * Reads a GetUserRetentionPolicyTags XML response stream during construction into the status
 * fields inherited from Response and a list of tags. Parse checks every node at one flat level, so
 * the status elements are matched wherever they appear, and later matches overwrite earlier ones.
 * A RetentionPolicyTags element starts a nested loop. That loop passes each types-namespace
 * RetentionPolicyTag to its reader-based constructor and appends the result to the list the
 * property returns.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to a GetUserRetentionPolicyTags operation
    /// </summary>
    public class GetUserRetentionPolicyTagsResponse : Response
    {
        /// <summary>
        /// Starts empty and only grows during Parse, so a response without tags yields an empty
        /// list, not null.
        /// </summary>
        private IList<RetentionPolicyTag> retentionPolicyTags = new List<RetentionPolicyTag>();


        /// <summary>
        /// Keeps outside code from creating an instance that was not parsed from a stream.
        /// </summary>
        private GetUserRetentionPolicyTagsResponse()
        {

        }

        internal GetUserRetentionPolicyTagsResponse(Stream stream)
        {
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // Ignore makes the reader skip a DOCTYPE declaration instead of processing it or
            // throwing on it.
            reader.DtdProcessing = DtdProcessing.Ignore;

            // Each node is tested once, and the loop ends when Read reports the end of the stream.
            while(reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "GetUserRetentionPolicyTagsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // A missing or empty attribute leaves responseClass at the base class value.
                    // The reader stays on the start tag, so the next Read enters the children.
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    if (responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string value = reader.ReadString();
                    // The text is passed to EnumUtil.ParseResponseCode as read, even when it is
                    // empty.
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
                else if (reader.IsStartElement() && reader.LocalName == "RetentionPolicyTags" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Each pass checks for a tag, then for the container's end, then reads one
                    // node. For <RetentionPolicyTags/>, the first pass fails the tag test and
                    // meets IsEmptyElement, so the list is left unchanged.
                    while(true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "RetentionPolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The constructor reads from the shared reader, so the container end
                            // check below sees whatever node it stops on.
                            RetentionPolicyTag retentionPolicyTag = new RetentionPolicyTag(reader);
                            // Tags are appended in document order, and a repeated container would
                            // add to the same list.
                            retentionPolicyTags.Add(retentionPolicyTag);
                        }

                        // After the break, the outer Read moves past the container's end tag and
                        // matching resumes at the flat level.
                        if (reader.LocalName == "RetentionPolicyTags" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
            }
        }
     

        /// <summary>
        /// Gets a collection of retention policies returned by the GetUserRetentionPolicyTags operation
        /// </summary>
        public IList<RetentionPolicyTag> RetentionPolicyTags
        {
            get
            {
                // Returns the live list, not a copy, so a caller's changes are visible to later
                // readers of the property.
                return retentionPolicyTags;
            }
        }
    }
}
