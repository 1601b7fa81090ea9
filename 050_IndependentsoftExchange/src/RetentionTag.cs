/*
 * Holds a retention tag value with an explicit flag. The reader constructor takes the IsExplicit
 * attribute and the element's text, and ToXml writes them back under a caller-chosen element name
 * with the t prefix.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class RetentionTag
    {
        private bool isExplicit;
        private string value;

        public RetentionTag()
        {
        }

        public RetentionTag(string value, bool isExplicit)
        {
            this.value = value;
            this.isExplicit = isExplicit;
        }

        internal RetentionTag(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // The attribute must be read before ReadString, which moves the reader off the start
            // tag. Any value other than a case-insensitive "true" gives false.
            string isExplicitString = reader.GetAttribute("IsExplicit");

            if (isExplicitString != null && isExplicitString.Length > 0)
            {
                isExplicit = isExplicitString.ToLower() == "true" ? true : false;
            }
            
            value = reader.ReadString();
        }

        /// <summary>
        /// IsExplicit is always written, in lowercase. For example, localName "Tag" with isExplicit
        /// false writes &lt;t:Tag IsExplicit="false"&gt;, then the escaped value, then
        /// &lt;/t:Tag&gt;.
        /// </summary>
        internal string ToXml(string localName)
        {
            string explicitString = "";

            if (isExplicit)
            {
                explicitString = " IsExplicit=\"true\"";
            }
            else
            {
                explicitString = " IsExplicit=\"false\"";
            }

            string xml = "<t:" + localName + explicitString + ">" + Util.EncodeEscapeCharacters(value) + "</t:" + localName + ">";
 
            return xml;
        }

        public bool IsExplicit
        {
            get
            {
                return isExplicit;
            }
            set
            {
                isExplicit = value;
            }
        }

        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
    }
}
