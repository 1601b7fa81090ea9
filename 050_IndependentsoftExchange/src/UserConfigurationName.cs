/*
 * Identifies a user configuration by its name together with the folder that holds it. The name
 * travels as a Name attribute and the folder as a FolderId or DistinguishedFolderId child. ToXml
 * lets the caller choose the element name, with t:UserConfigurationName as the default.
 */
using System.Xml;
using Independentsoft.Exchange.Exceptions;

namespace Independentsoft.Exchange
{
    public class UserConfigurationName
    {
        private string name;
		private FolderId folderId;

        public UserConfigurationName()
        {
        }

		public UserConfigurationName(string name, FolderId folderId)
        {
            this.name = name;
			this.folderId = folderId;
        }

		internal UserConfigurationName(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Read while the reader is still on the start tag, before the loop moves into the
			// children; an absent attribute gives null.
			name = reader.GetAttribute("Name");

			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.folderId = new FolderId(reader, "FolderId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "DistinguishedFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// A distinguished folder id goes into the same field, so whichever folder
					// child comes last wins.
					this.folderId = new StandardFolderId(reader);
				}

				// The loop ends on UserConfigurationName in the messages namespace, not the types
				// namespace that the children use.
				if(reader.LocalName == "UserConfigurationName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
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
            return ToXml("t:UserConfigurationName");
        }

		internal string ToXml(string localName)
		{
			string attributes = "";

			if (name != null)
			{
				attributes += " Name=\"" + Util.EncodeEscapeCharacters(name) + "\"";
			}

			// For example, name Cfg with no folder gives <t:UserConfigurationName
			// Name="Cfg"></t:UserConfigurationName>.
			string xml = "<" + localName + attributes + ">";

			if(folderId != null)
			{
				xml += folderId.ToXml();
			}

			xml += "</" + localName + ">";
			return xml;
		}

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public FolderId FolderId
        {
            get
            {
                return folderId;
            }
            set
            {
                folderId = value;
            }
        }
    }
}
