/*
 * Represents one retention tag in two XML shapes. The reader constructor without a name parses the
 * element form, where each property is a child element in the types namespace and the element ends
 * at RetentionPolicyTag. The constructor taking a start name parses the attribute form used inside
 * a user configuration, where the element name (PolicyTag, ArchiveTag or DefaultArchiveTag) sets
 * the archive flags, and period and action come from a nested ContentSettings. ToXml writes only
 * the attribute form and picks the element name back from those flags.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class RetentionPolicyTag
    {
        private string displayName;
        private string id;
        /// <summary>
        /// The element-form parser sets this from RetentionPeriod, and the attribute form copies it
        /// from ContentSettings. ToXml does not write it directly.
        /// </summary>
        private int period;

        private string description;
        private bool isVisible;
        private bool isArchive;
        private bool isDefaultArchive;
        private bool optedInto;
        /// <summary>
        /// Only the attribute-form parser fills this, and ToXml writes it only when it is not null.
        /// </summary>
        private string objectGuid;
        private bool mustDisplayDescription;

        /// <summary>
        /// These defaults, All and None, stand when the XML has no Type or RetentionAction value.
        /// </summary>
        private ElcFolderType type = ElcFolderType.All;
        private RetentionAction retentionAction = RetentionAction.None;
        /// <summary>
        /// Holds the nested settings in the attribute form. When it is null, ToXml writes the tag
        /// with nothing inside, so Period and RetentionAction are not serialized.
        /// </summary>
        private ContentSettings contentSettings;
   

        public RetentionPolicyTag()
        {
        }

        internal RetentionPolicyTag(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Loops from the current position until the RetentionPolicyTag end tag in the types
            // namespace. Nine child names are recognized, and the Read at the bottom skips any
            // other element. This path never sets ObjectGuid, IsDefaultArchive or
            // MustDisplayDescription.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    id = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionPeriod" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // An empty or missing period leaves the field at 0, and text that is not an
                    // integer makes int.Parse throw.
                    string periodString = reader.ReadString();

                    if (periodString != null && periodString.Length > 0)
                    {
                        period = int.Parse(periodString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string typeString = reader.ReadString();

                    if (typeString != null && typeString.Length > 0)
                    {
                        type = EnumUtil.ParseElcFolderType(typeString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string retentionActionString = reader.ReadString();

                    if (retentionActionString != null && retentionActionString.Length > 0)
                    {
                        retentionAction = EnumUtil.ParseRetentionAction(retentionActionString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Description" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    description = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsVisible" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // bool.Parse accepts true or false in any letter case and throws on other
                    // text, such as 1.
                    string isVisibleString = reader.ReadString();

                    if (isVisibleString != null && isVisibleString.Length > 0)
                    {
                        isVisible = bool.Parse(isVisibleString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "OptedInto" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string optedIntoString = reader.ReadString();

                    if (optedIntoString != null && optedIntoString.Length > 0)
                    {
                        optedInto = bool.Parse(optedIntoString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsArchive" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isArchiveString = reader.ReadString();

                    if (isArchiveString != null && isArchiveString.Length > 0)
                    {
                        isArchive = bool.Parse(isArchiveString);
                    }
                }

                // Break and return both leave the method. Break happens on the end tag of a tag
                // that had content; return happens on a self-closing tag, where no end tag will
                // follow.
                if (reader.LocalName == "RetentionPolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        internal RetentionPolicyTag(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        private void Parse(XmlTextReader reader, string startLocalName)
        {
            // In this form the element name is the only source of the archive flags: ArchiveTag
            // sets IsArchive, DefaultArchiveTag sets IsDefaultArchive, and PolicyTag sets neither.
            if (startLocalName == "ArchiveTag")
            {
                isArchive = true;
            }
            else if (startLocalName == "DefaultArchiveTag")
            {
                isDefaultArchive = true;
            }

            // Attributes are read before the loop because they are only available while the reader
            // sits on the start tag. A missing attribute comes back as null and leaves its string
            // field null.
            objectGuid = reader.GetAttribute("ObjectGuid");
            id = reader.GetAttribute("Guid");
            displayName = reader.GetAttribute("Name");
            description = reader.GetAttribute("Comment");

            string typeString = reader.GetAttribute("Type");
            string mustDisplayDescriptionString = reader.GetAttribute("MustDisplayComment");
            string isVisibleString = reader.GetAttribute("IsVisible");
            string optedIntoString = reader.GetAttribute("OptedInto");


            if (typeString != null && typeString.Length > 0)
            {
                type = EnumUtil.ParseElcFolderType(typeString);
            }

            if (mustDisplayDescriptionString != null && mustDisplayDescriptionString.Length > 0)
            {
                // Unlike bool.Parse in the element form, this comparison never throws. "True" or
                // "TRUE" gives true, and any other text, such as "1", gives false.
                mustDisplayDescription = mustDisplayDescriptionString.ToLower() == "true" ? true : false;
            }

            if (isVisibleString != null && isVisibleString.Length > 0)
            {
                isVisible = isVisibleString.ToLower() == "true" ? true : false;
            }

            if (optedIntoString != null && optedIntoString.Length > 0)
            {
                optedInto = optedIntoString.ToLower() == "true" ? true : false;
            }

            // Matches ContentSettings and the closing tag by local name only, with no namespace
            // check, and ends on the end tag named startLocalName.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ContentSettings")
                {
                    contentSettings = new ContentSettings(reader);
                    // Period and RetentionAction are copied from the nested settings, so after
                    // parsing the flat properties hold the same values as ContentSettings.
                    period = contentSettings.Period;
                    retentionAction = contentSettings.RetentionAction;
                }

                if (reader.LocalName == startLocalName)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        internal string ToXml()
        {
            // The element name round-trips with the attribute-form parser. If both IsArchive and
            // IsDefaultArchive are true, ArchiveTag is chosen.
            string xml = "PolicyTag";


            if (isArchive)
            {
                xml = "ArchiveTag";
            }
            else if (isDefaultArchive)
            {
                xml = "DefaultArchiveTag";
            }

            // Strings are passed through Util.EncodeEscapeCharacters before they go inside
            // double-quoted attributes, and null strings are left out entirely.
            string start = "<" + xml;

            if (objectGuid != null)
            {
                start += " ObjectGuid=\"" + Util.EncodeEscapeCharacters(objectGuid) + "\"";
            }

            if (id != null)
            {
                start += " Guid=\"" + Util.EncodeEscapeCharacters(id) + "\"";
            }

            if (displayName != null)
            {
                start += " Name=\"" + Util.EncodeEscapeCharacters(displayName) + "\"";
            }

            if (description != null)
            {
                start += " Comment=\"" + Util.EncodeEscapeCharacters(description) + "\"";
            }

            // Type and the three boolean flags are always written, with booleans as "True" or
            // "False". A default tag therefore still produces Type, MustDisplayComment, IsVisible
            // and OptedInto attributes.
            start += " Type=\"" + EnumUtil.ParseElcFolderType(type) + "\"";

            if (mustDisplayDescription)
            {
                start += " MustDisplayComment=\"True\"";
            }
            else
            {
                start += " MustDisplayComment=\"False\"";
            }

            if (isVisible)
            {
                start += " IsVisible=\"True\"";
            }
            else
            {
                start += " IsVisible=\"False\"";
            }

            if (optedInto)
            {
                start += " OptedInto=\"True\"";
            }
            else
            {
                start += " OptedInto=\"False\"";
            }

            start += " >";

           
            // Period and RetentionAction reach the output only through ContentSettings.ToXml. With
            // no ContentSettings, the element is opened and closed with nothing inside.
            if (contentSettings != null)
            {
                start += contentSettings.ToXml();
            }

            start += "</" +  xml + ">";

            return start;
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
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

        public int Period
        {
            get
            {
                return period;
            }
            set
            {
                period = value;
            }
        }

        public ElcFolderType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public RetentionAction RetentionAction
        {
            get
            {
                return retentionAction;
            }
            set
            {
                retentionAction = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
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

        public bool IsDefaultArchive
        {
            get
            {
                return isDefaultArchive;
            }
            set
            {
                isDefaultArchive = value;
            }
        }

        public bool OptedInto
        {
            get
            {
                return optedInto;
            }
            set
            {
                optedInto = value;
            }
        }

        public string ObjectGuid
        {
            get
            {
                return objectGuid;
            }
            set
            {
                objectGuid = value;
            }
        }

        public bool MustDisplayDescription
        {
            get
            {
                return mustDisplayDescription;
            }
            set
            {
                mustDisplayDescription = value;
            }
        }

        /// <summary>
        /// Assigning new settings here does not update Period or RetentionAction; those are copied
        /// only during parsing.
        /// </summary>
        public ContentSettings ContentSettings
        {
            get
            {
                return contentSettings;
            }
            set
            {
                contentSettings = value;
            }
        }
    }
}
