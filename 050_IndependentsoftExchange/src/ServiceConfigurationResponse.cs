/*
 * Turns a service-configuration reply stream into a response object. Parse makes one forward-only
 * pass over the XML. The server version element is captured wherever it appears. Inside the
 * GetServiceConfigurationResponse element, an inner loop fills the status fields inherited from
 * Response and the three configuration sections, each built by its own reader-based constructor.
 * When that loop reaches the element's end (or the element is empty), the outer loop resumes until
 * the stream ends.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
    public class ServiceConfigurationResponse : Response
    {
		private MailTipsConfiguration mailTipsConfiguration;
		private UnifiedMessagingConfiguration unifiedMessagingConfiguration;
		private ProtectionRulesConfiguration protectionRulesConfiguration;

        /// <summary>
        /// Keeps code outside the class from creating an instance that was never filled from a
        /// stream.
        /// </summary>
        private ServiceConfigurationResponse()
        {

        }

        /// <summary>
        /// All state is set here by parsing, so a constructed instance already holds whatever the
        /// stream contained.
        /// </summary>
        internal ServiceConfigurationResponse(System.IO.Stream stream)
        {
            Parse(stream);
        }

        private void Parse(System.IO.Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // With no resolver, the reader does not fetch external DTDs or entities that the
            // response markup references.
            reader.XmlResolver = null;

            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "GetServiceConfigurationResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string responseClassString = reader.GetAttribute("ResponseClass");

                    // A missing or empty ResponseClass attribute leaves responseClass at its
                    // existing value instead of failing in the enum parser.
                    if (responseClassString != null && responseClassString.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassString);
                    }

                    // The first pass tests the GetServiceConfigurationResponse start element
                    // itself, so an empty element is caught by the end check before any Read.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // ReadString returns the element's text content, not markup.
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
                            // ReadInnerXml keeps MessageXml's child markup verbatim as a string,
                            // since its shape varies by error.
                            xmlMessage = reader.ReadInnerXml();
                        }
						else if (reader.IsStartElement() && reader.LocalName == "MailTipsConfiguration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // The reader is handed over, so the nested constructor reads the
                            // section's content from the current position.
                            mailTipsConfiguration = new MailTipsConfiguration(reader);
                        }
						else if (reader.IsStartElement() && reader.LocalName == "UnifiedMessagingConfiguration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            unifiedMessagingConfiguration = new UnifiedMessagingConfiguration(reader);
                        }
						else if (reader.IsStartElement() && reader.LocalName == "ProtectionRulesConfiguration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            protectionRulesConfiguration = new ProtectionRulesConfiguration(reader);
                        }

                        // Stops on the closing tag, or on a self-closing start tag that has no
                        // closing tag.
                        if ((reader.LocalName == "GetServiceConfigurationResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
            }
        }
        
		/// <summary>
		/// Each section property returns null when that section did not appear in the response.
		/// </summary>
		public MailTipsConfiguration MailTipsConfiguration
        {
            get { return mailTipsConfiguration; }
        }

        public UnifiedMessagingConfiguration UnifiedMessagingConfiguration
        {
            get { return unifiedMessagingConfiguration; }
        }

        public ProtectionRulesConfiguration ProtectionRulesConfiguration
        {
            get { return protectionRulesConfiguration; }
        }
    }
}
