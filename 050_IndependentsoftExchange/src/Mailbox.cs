using System;
using System.Xml;


namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a mailbox. 
    /// </summary>
    public class Mailbox
    {
        private string name;
        private string emailAddress;
        private string routingType;
        private MailboxType type = MailboxType.None;
        private ItemId itemId;
        private string originalDisplayName;

        /// <summary>
        /// Gets or sets the full mailbox name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        /// <summary>
        /// Gets or sets the e-mail address.
        /// </summary>
        public string EmailAddress
        {
            get { return emailAddress; }
            set { emailAddress = value; }
        }
        
        /// <summary>
        /// Gets or sets the routing type. 
        /// </summary>
        public string RoutingType
        {
            get { return routingType; }
            set { routingType = value; }
        }
        
        /// <summary>
        /// Gtes or sets the mailbox type.
        /// </summary>
        public MailboxType Type
        {
            get { return type; }
            set { type = value; }
        }
        
        /// <summary>
        /// Gets or sets the ID for the mailbox.
        /// </summary>
        public ItemId ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }
        
        /// <summary>
        /// Gets or sets the mailbox display name.
        /// </summary>
        public string OriginalDisplayName
        {
            get { return originalDisplayName; }
            set { originalDisplayName = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mailbox"/> class.
        /// </summary>
        public Mailbox()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mailbox"/> class.
        /// </summary>
        /// <param name="emailAddress">E-mail address</param>
        public Mailbox(string emailAddress)
        {
            this.emailAddress = emailAddress;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mailbox"/> class.
        /// </summary>
        /// <param name="emailAddress">E-mail address</param>
        /// <param name="name">Name</param>
        public Mailbox(string emailAddress, string name)
        {        
            this.emailAddress = emailAddress;
            this.name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mailbox"/> class.
        /// </summary>
        /// <param name="emailAddress">E-mail address</param>
        /// <param name="name">Name</param>
        /// <param name="routingType">Routing type</param>
        public Mailbox(string emailAddress, string name, string routingType)
        {
            this.emailAddress = emailAddress;
            this.name = name;
            this.routingType = routingType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mailbox"/> class.
        /// </summary>
        /// <param name="emailAddress">E-mail address</param>
        /// <param name="name">Name</param>
        /// <param name="routingType">Routing type</param>
        /// <param name="type">Mailbox type</param>
        public Mailbox(string emailAddress, string name, string routingType, MailboxType type)
        {
            this.emailAddress = emailAddress;
            this.name = name;
            this.routingType = routingType;
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mailbox"/> class.
        /// </summary>
        /// <param name="itemId">Item ID</param>
        public Mailbox(ItemId itemId)
        {
            this.itemId = itemId;
        }

        /// <summary>
        /// Reads a Mailbox element. Use the other constructor when the same content comes under a
        /// different element name, such as Value.
        /// </summary>
        internal Mailbox(XmlTextReader reader)
        {
            Parse(reader, "Mailbox");
        }

        internal Mailbox(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        /// <summary>
        /// The loop stops on the end tag of startLocalName in the types namespace, or returns at
        /// once if that element is empty. Children not listed here are skipped.
        /// </summary>
        private void Parse(XmlTextReader reader, string startLocalName)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    name = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "EmailAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    emailAddress = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "RoutingType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    routingType = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MailboxType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string mailboxType = reader.ReadString();
                    // An empty MailboxType leaves the type as None, which ToXml treats as unset.
                    if (mailboxType != null && mailboxType.Length > 0)
                    {
                        type = EnumUtil.ParseMailboxType(mailboxType);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ItemId reads its own subtree, so the loop then sees that element's end tag,
                    // which does not match startLocalName.
                    itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "OriginalDisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    originalDisplayName = reader.ReadString();
                }

                if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        /// <summary>
        /// localName is written without escaping and must already include any prefix, as ToString
        /// does with t:Mailbox. Null fields and MailboxType.None are left out.
        /// </summary>
        internal string ToXml(string localName)
        {
            string xml = "<" + localName + ">";

            if (name != null)
            {
                xml = xml + "<t:Name>" + Util.EncodeEscapeCharacters(name) + "</t:Name>";
            }

            if (emailAddress != null)
            {
                xml = xml + "<t:EmailAddress>" + Util.EncodeEscapeCharacters(emailAddress) + "</t:EmailAddress>";
            }
            
            if (routingType != null)
            {
                xml = xml + "<t:RoutingType>" + Util.EncodeEscapeCharacters(routingType) + "</t:RoutingType>";
            }
            
            if (type != MailboxType.None)
            {
                xml = xml + "<t:MailboxType>" + EnumUtil.ParseMailboxType(type) + "</t:MailboxType>";
            }

            if (itemId != null)
            {
                xml = xml + itemId.ToXml();
            }

            if (originalDisplayName != null)
            {
                xml = xml + "<t:OriginalDisplayName>" + Util.EncodeEscapeCharacters(originalDisplayName) + "</t:OriginalDisplayName>";
            }

            xml = xml + "</" + localName + ">";

            return xml;
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Uses the t: prefix so the result can be placed directly inside request XML.
            return ToXml("t:Mailbox");
        }
    }
}
