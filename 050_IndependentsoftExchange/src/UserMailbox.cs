/*
 * Identifies a mailbox by id, with a flag that says whether it is the archive mailbox. Parse reads
 * Id and IsArchive as child elements, while ToXml writes them as attributes of a self-closing
 * UserMailbox element.
 */
using System;
using System.Xml;
using Independentsoft.Exchange.Properties;
using Independentsoft.Exchange.Exceptions;

namespace Independentsoft.Exchange
{
    public class UserMailbox
    {
		private string id;
		private bool isArchive;

        public UserMailbox()
        {
        }

		public UserMailbox(String id)
        {
            this.id = id;
        }

		public UserMailbox(String id, bool isArchive)
        {
			this.id = id;
			this.isArchive = isArchive;
        }

		internal UserMailbox(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Id" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.id = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsArchive" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Boolean.Parse accepts true or false in any letter case and throws
					// FormatException for other text such as 1; an empty element leaves the flag
					// false.
					string isArchiveString = reader.ReadString();

					if (isArchiveString != null && isArchiveString.Length > 0)
					{
						this.isArchive = System.Boolean.Parse(isArchiveString);
					}
				}

				// Stops on the UserMailbox end tag, or returns at once if that element is empty.
				if(reader.LocalName == "UserMailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}
				
				reader.Read();
			}
		}

		internal string ToXml()
		{
			// IsArchive is always written, so the default gives IsArchive="false"; for example, id
			// abc with the flag set gives <t:UserMailbox Id="abc" IsArchive="true"/>.
			string attributes = " Id=\"" + Util.EncodeEscapeCharacters(id) + "\"";

			if(isArchive)
			{
				attributes += " IsArchive=\"true\"";
			}
			else
			{
				attributes += " IsArchive=\"false\"";
			}

			string xml = "<t:UserMailbox" + attributes + "/>";
			return xml;
		}

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public bool IsArchive
        {
            get
            {
                return isArchive;
            }
            set
            {
                isArchive = value;
            }
        }
    }
}
