/*
 * Holds one member of a distribution list: a Key attribute, a Mailbox and a Status. It is either
 * read from a Member element by DistributionList.Parse or built by callers and added to
 * DistributionList.Members. ToXml writes it back for DistributionList.ToCreateXml.
 */
namespace Independentsoft.Exchange
{
    public class DistributionListMember
    {
        private string key;
        private Mailbox mailbox;
        /// <summary>
        /// None marks the status as unset; ToXml leaves out the Status element for it.
        /// </summary>
        private DistributionListMemberStatus status = DistributionListMemberStatus.None;

        public DistributionListMember()
        {

        }

        public DistributionListMember(Mailbox mailbox)
        {
            this.mailbox = mailbox;
        }

        public DistributionListMember(Mailbox mailbox, DistributionListMemberStatus status)
        {
            this.mailbox = mailbox;
            this.status = status;
        }

        internal DistributionListMember(System.Xml.XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(System.Xml.XmlTextReader reader)
        {
            // The Key attribute must be read first, while the reader is still on the Member start
            // element; once the loop moves on, GetAttribute would look at other nodes.
            key = reader.GetAttribute("Key");
        
            while(true)
            {
                if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The Mailbox type reads its own element, given the element name.
                    mailbox = new Mailbox(reader, "Mailbox");
                }
                else if(reader.IsStartElement() && reader.LocalName == "Status" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    // Empty Status text leaves None in place.
                    if(value != null && value.Length > 0)
                    {
                        status = EnumUtil.ParseDistributionListMemberStatus(value);
                    }
                }

                // Stops on the closing Member tag, or below on an empty Member element, which has
                // no end node; the caller's Read then moves past it.
                if (reader.LocalName == "Member" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && reader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    break;
                }
                else if (reader.LocalName == "Member" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && reader.IsEmptyElement)
                {
                    break;
                }
                
                reader.Read();
            }
        }

        /// <summary>
        /// Each part is optional. With a null key, a null mailbox and a None status, the output is
        /// just "&lt;t:Member&gt;&lt;/t:Member&gt;"; a key is escaped before it goes into the
        /// attribute.
        /// </summary>
        internal string ToXml()
        {
            string keyString = "";

            if(key != null)
            {
                keyString = " Key=\"" + Util.EncodeEscapeCharacters(key) + "\"";
            }

            string xml = @"<t:Member" + keyString + ">";

            if(mailbox != null)
            {
                xml += mailbox.ToXml("t:Mailbox");
            }

            if (status != DistributionListMemberStatus.None)
            {
                xml += "<t:Status>" + EnumUtil.ParseDistributionListMemberStatus(status) + "</t:Status>";
            }

            xml += "</t:Member>";

            return xml;
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        public Mailbox Mailbox
        {
            get
            {
                return mailbox;
            }
            set
            {
                mailbox = value;
            }
        }

        public DistributionListMemberStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
    }
}
