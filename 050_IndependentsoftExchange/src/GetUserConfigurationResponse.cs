/*
 * Parses a GetUserConfiguration XML response stream during construction. Parse reads forward;
 * ServerVersionInfo fills the version data. Inside the response element, a loop collects the
 * status fields inherited from Response and passes the UserConfiguration element to that type's
 * reader-based constructor. A property then returns the result.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to a GetUserConfiguration operation
    /// </summary>
    public class GetUserConfigurationResponse : Response
    {
        /// <summary>
        /// Stays null when the response contains no UserConfiguration element in the messages
        /// namespace, so callers must check for null.
        /// </summary>
        private UserConfiguration userConfiguration = null;


        /// <summary>
        /// Keeps outside code from creating an instance that was not parsed from a stream.
        /// </summary>
        private GetUserConfigurationResponse()
        {

        }

        internal GetUserConfigurationResponse(Stream stream)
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
                else if (reader.IsStartElement() && reader.LocalName == "GetUserConfigurationResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // A missing or empty attribute leaves responseClass at the base class value.
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    if (responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }
                    
                    // Walks the response element one node per pass, starting on its start tag. An
                    // empty <GetUserConfigurationResponse/> stops immediately through the end
                    // check below.
                    while(true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            message = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string value = reader.ReadString();
                            // The text is passed to EnumUtil.ParseResponseCode as read, even when
                            // it is empty.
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
                        else if (reader.IsStartElement() && reader.LocalName == "UserConfiguration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // The constructor consumes from the shared reader, so the end check
                            // below sees whatever node it stops on. A second UserConfiguration
                            // element would overwrite the first.
                            userConfiguration = new UserConfiguration(reader);
                        }

                        // This comes after the branches because ReadInnerXml moves past MessageXml
                        // and may leave the reader on this end tag; checking here stops the loop
                        // before Read skips it.
                        if (reader.LocalName == "GetUserConfigurationResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                        
                        reader.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the user configuration object returned by the GetUserConfiguration operation
        /// </summary>
        public UserConfiguration UserConfiguration
        {
            get
            {
                // Null when no UserConfiguration element was parsed.
                return userConfiguration;
            }
        }    
    }
}
