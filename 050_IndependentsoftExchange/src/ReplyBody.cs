/*
 * Holds a reply message and its optional xml:lang language, read from and written to a
 * types-namespace element whose name the caller supplies, so one class serves wrappers with
 * different names. Parse reads the language from the current node first, then collects the Message
 * text until that wrapper closes.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class ReplyBody
    {
        private String message = null;
        private String language = null;

        public ReplyBody()
        {
        }

        public ReplyBody(String message)
        {
            this.message = message;
        }

        public ReplyBody(String message, String language)
        {
            this.message = message;
            this.language = language;
        }

        internal ReplyBody(XmlTextReader reader, String localName)
        {
            Parse(reader, localName);
        }

        private void Parse(XmlTextReader reader, String localName)
        {
            // The attribute is read before the loop moves the reader, so the reader must start on
            // the wrapper's start tag for a language to be found.
            language = reader.GetAttribute("xml:lang");

            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    message = reader.ReadString();
                }

                // The wrapper name is passed in, so the loop ends on whichever element the caller
                // named, at once if that element is empty.
                if (reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Writes the language attribute only when set and the Message child only when non-null, so
        /// a bare ReplyBody produces an empty wrapper element.
        /// </summary>
        internal String ToXml(String localName)
        {
            String xml = "";

            if (language != null)
            {
                xml = xml + " xml:lang=\"" + Util.EncodeEscapeCharacters(language) + "\"";
            }

            String createXml = "<t:" + localName + xml + ">";

            if (message != null)
            {
                createXml = createXml + "<t:Message>" + Util.EncodeEscapeCharacters(message) + "</t:Message>";
            }

            createXml = createXml + "</t:" + localName + ">";
            return createXml;
        }

        public String Message
        {
            get { return message; }
            set { message = value; }
        }

        public String Language
        {
            get { return language; }
            set { language = value; }
        }
    }
}
