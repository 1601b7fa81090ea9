/*
 * Turns an Exchange Web Services DeleteAttachment reply stream into a response object. The
 * internal constructor hands the stream to Parse, which walks every node with one XmlTextReader.
 * Parse captures server version info, then, inside the DeleteAttachmentResponse element, fills the
 * status fields inherited from Response and the root item identifier. That identifier is the only
 * state added here, exposed read-only through ItemId.
 */
using System.Xml;
using System.IO;

namespace Independentsoft.Exchange
{
    public class DeleteAttachmentResponse : Response
    {
        private ItemId itemId;

        /// <summary>
        /// Kept private, so code outside the class builds instances only from a response stream.
        /// </summary>
        private DeleteAttachmentResponse()
        {
        }

        internal DeleteAttachmentResponse(Stream stream)
        {
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            // XmlResolver is set to null so no external DTDs or entities are fetched while
            // reading.
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
            reader.XmlResolver = null;

            while(reader.Read())
            {                   
                // The outer loop visits every node, and elements are matched by local name plus
                // namespace URI, so the prefixes used in the reply do not matter.
                if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }      
                else if(reader.IsStartElement() && reader.LocalName == "DeleteAttachmentResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {                        
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    // A missing or empty ResponseClass attribute leaves the inherited value
                    // untouched instead of being passed to the enum parser.
                    if(responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }
                    
                    // The inner loop starts on the DeleteAttachmentResponse start element itself
                    // and advances one node per pass until that element closes.
                    while(true)
                    {
                        if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            message = reader.ReadString();;
                        }    
                        else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string responseCodeValue = reader.ReadString();
                            responseCode = EnumUtil.ParseResponseCode(responseCodeValue);                            
                        } 
                        else if(reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            descriptiveLinkKey = reader.ReadString();
                        }    
                        else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {                            
                            // MessageXml is kept as raw inner markup and is not parsed any
                            // further.
                            xmlMessage = reader.ReadInnerXml();                           
                        }
                        else if(reader.IsStartElement() && reader.LocalName == "RootItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {                          
                            // Both values come from attributes on the RootItemId element, and an
                            // absent attribute yields null; if the element never appears, ItemId
                            // stays null.
                            itemId = new ItemId();
                            itemId.Id = reader.GetAttribute("RootItemId");
                            itemId.ChangeKey = reader.GetAttribute("RootItemChangeKey");
                        } 
                        
                        // Stops at the closing tag, or at once when the response element is
                        // written empty, so an element with no content is read without looping.
                        if(reader.LocalName == "DeleteAttachmentResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                         reader.Read();
                    }                    
                }                
            }  
        }

        public ItemId ItemId
        {
            get{ return itemId;}           
        }
    }
}
