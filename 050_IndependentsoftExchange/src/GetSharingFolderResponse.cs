/*
 * Turns a GetSharingFolder XML response stream into an object while it is being constructed. Parse
 * reads forward through the stream, and a ServerVersionInfo element fills the version data. Inside
 * the response element, a loop collects the status fields inherited from Response. It also builds
 * a FolderId from the Id and ChangeKey attributes of a SharingFolderId element, and a property
 * exposes that identifier.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to a GetSharingFolder operation
    /// </summary>
    public class GetSharingFolderResponse : Response
    {
        /// <summary>
        /// Stays null unless a SharingFolderId element in the messages namespace is met, so callers
        /// must check for null.
        /// </summary>
        private FolderId folderId = null;
      

        /// <summary>
        /// Keeps outside code from creating an instance that was not parsed from a stream.
        /// </summary>
        private GetSharingFolderResponse()
        {

        }

        internal GetSharingFolderResponse(Stream stream)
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
                else if (reader.IsStartElement() && reader.LocalName == "GetSharingFolderResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // A missing or empty attribute leaves responseClass at the base class value.
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    if (responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }
                    
                    // Walks the response element node by node from its start tag. An empty
                    // <GetSharingFolderResponse/> stops on the first pass, because the end check
                    // below also accepts IsEmptyElement.
                    while(true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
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
                        else if (reader.IsStartElement() && reader.LocalName == "SharingFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // GetAttribute returns null for an absent attribute, so a
                            // SharingFolderId without ChangeKey still produces a FolderId, built
                            // with a null change key.
                            string sharingFolderId = reader.GetAttribute("Id");
                            string sharingFolderChangeKey = reader.GetAttribute("ChangeKey");

                            // Only attributes are read and the reader does not move. A later
                            // SharingFolderId element would replace this identifier.
                            folderId = new FolderId(sharingFolderId, sharingFolderChangeKey);
                        }

                        // This is tested after the branches because ReadInnerXml moves past
                        // MessageXml and may land on this end tag, which a plain Read would
                        // otherwise skip.
                        if (reader.LocalName == "GetSharingFolderResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                        
                        reader.Read();
                    }
                }
            }
        }

             
        /// <summary>
        /// Gets an identifier of the found shared folder
        /// </summary>
        public FolderId FolderId
        {
            get
            {
                // Null when no SharingFolderId element was parsed.
                return folderId;
            }
        }    
    }
}
