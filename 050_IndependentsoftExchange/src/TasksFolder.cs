/*
 * Models a folder holding task items that is either built by callers or read from an Exchange Web
 * Services response, and that is rendered as the XML body of a folder-creation request. Every
 * field it reads or writes is inherited from Folder. Parse walks the children of a TasksFolder
 * element, filling identity, class, name, rights, retention and count fields. It also turns
 * selected MAPI extended properties into typed values while keeping every extended property in the
 * shared list. ToCreateXml emits only the class, name, comment, hidden flag, the stored extended
 * properties and the permission set, so other parsed values are not sent back.
 */
namespace Independentsoft.Exchange
{
    using System;
    using System.Xml;

    /// <summary>
    /// Represents a Tasks folder.
    /// </summary>
    public class TasksFolder : Folder
    {
       /// <summary>
       /// Leaves every inherited field at its default; folderClass stays unset, so ToCreateXml
       /// writes no FolderClass element.
       /// </summary>
       public TasksFolder()
        {
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="Independentsoft.Exchange.TasksFolder"/> class.
        /// </summary>
        /// <param name="displayName">Folder display name.</param>
        public TasksFolder(string displayName)
        {
            // Only the display name is set; the folder class stays null and is therefore omitted
            // from the creation XML.
            this.displayName = displayName;
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="Independentsoft.Exchange.TasksFolder"/> class from a folder class and display name.
        /// </summary>
        /// <param name="displayName">Folder display name.</param>
        /// <param name="folderClass"> The folder class, in this case "IPF.Task".</param>
        public TasksFolder(string displayName, string folderClass)
        {
            this.displayName = displayName;
            // The class string is stored as given, with no check that it names a task folder.
            this.folderClass = folderClass;
        }

        /// <summary>
        /// The reader is expected to sit at or before a TasksFolder element in the Exchange types
        /// namespace; any exception from the value parsers inside Parse propagates out of this
        /// constructor.
        /// </summary>
        internal TasksFolder(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Each pass checks the current node against the known child elements and then reads
            // one node further; child types such as FolderId or EffectiveRights receive the reader
            // to read their own content.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // FolderId is built from the same reader together with the element name it
                    // sits on; ParentFolderId reuses the type with its own name.
                    this.folderId = new FolderId(reader, "FolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "FolderClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.folderClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.displayName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ManagedFolderInformation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.managedFolderInformation = new ManagedFolderInformation(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.effectiveRights = new EffectiveRights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "PermissionSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.permissionSet = new PermissionSet(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DistinguishedFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    // An empty DistinguishedFolderId leaves standardFolder at whatever value it
                    // already had, instead of handing an empty string to the enum parser.
                    if (text != null && text.Length > 0)
                    {
                        this.standardFolder = EnumUtil.ParseStandardFolder(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // PolicyTag and ArchiveTag are both read as RetentionTag but kept in separate
                    // fields.
                    this.retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "TotalCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    // Empty text keeps the previous count. Text that is not a whole number within
                    // Int32 range makes Int32.Parse throw; for example, "12" sets totalCount to
                    // 12.
                    if (text != null && text.Length > 0)
                    {
                        this.totalCount = Int32.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ChildFolderCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        this.childFolderCount = Int32.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Known properties are matched on both tag number and type, so a property with
                    // a known tag but a different type is only kept in the list.
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    // Paths that are not a PropertyTag skip the mapping below and are only added
                    // to the list.
                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath;

                        // The unread count comes from PR_CONTENT_UNREAD rather than from a
                        // dedicated element; an empty value leaves it unchanged.
                        if (propertyTag.Tag == MapiPropertyTag.PR_CONTENT_UNREAD.Tag && propertyTag.Type == MapiPropertyTag.PR_CONTENT_UNREAD.Type)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                this.unreadCount = Int32.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            // Comment, entry id and search key are copied as raw text, null or
                            // empty included.
                            this.comment = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            this.entryId = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_CREATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_CREATION_TIME.Type)
                        {
                            // The date text is handed to Util.ParseDateTime without the empty
                            // check used for the numeric and Boolean properties.
                            this.creationTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Type)
                        {
                            this.lastModifiedTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Tag && propertyTag.Type == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Type)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                // The size is held as a 64-bit value, so it is parsed with
                                // Int64.Parse.
                                this.size = Int64.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ATTR_HIDDEN.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_HIDDEN.Type)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                // bool.Parse accepts True or False in any letter case and throws
                                // on other text such as 1 or 0.
                                this.isHidden = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ATTR_READONLY.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_READONLY.Type)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                this.isReadOnly = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ATTR_SYSTEM.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_SYSTEM.Type)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                this.isSystem = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_SUBFOLDERS.Tag && propertyTag.Type == MapiPropertyTag.PR_SUBFOLDERS.Type)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                this.hasSubFolders = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            this.searchKey = extendedProperty.Value;
                        }
                    }

                    // The property is appended even when it was mapped to a field above, so both
                    // the typed field and the list hold it.
                    this.extendedProperties.Add(extendedProperty);
                }

                // A self-closing TasksFolder has no end tag, so Parse returns at once with nothing
                // set; otherwise it stops on the matching end tag.
                if (reader.LocalName == "TasksFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

        internal override string ToCreateXml()
        {
            // The t prefix is written without a namespace declaration, so the enclosing request
            // has to declare it. Children follow a fixed order: class, name, comment, hidden flag,
            // extended properties, then permissions.
            string str = "<t:TasksFolder>";

            if (this.folderClass != null)
            {
                str = str + "<t:FolderClass>" + Util.EncodeEscapeCharacters(this.folderClass) + "</t:FolderClass>";
            }

            // Both the class and the name pass through Util.EncodeEscapeCharacters before being
            // placed between their tags.
            if (this.displayName != null)
            {
                str = str + "<t:DisplayName>" + Util.EncodeEscapeCharacters(this.displayName) + "</t:DisplayName>";
            }

            if (this.comment != null)
            {
                ExtendedProperty commentProperty = new ExtendedProperty((ExtendedPropertyPath)MapiPropertyTag.PR_COMMENT, this.comment);
                str += commentProperty.ToString();
            }

            // The hidden flag is written only when true; false produces no element at all.
            if (this.isHidden == true)
            {
                ExtendedProperty extendedProperty = new ExtendedProperty((ExtendedPropertyPath)MapiPropertyTag.PR_ATTR_HIDDEN, true);
                str += extendedProperty.ToString();
            }

            // Each stored extended property is written in list order after the comment and hidden
            // entries.
            for (int i = 0; i < this.extendedProperties.Count; i++)
            {
                str += this.extendedProperties[i].ToString();
            }

            // The permission set renders itself and is the last child before the closing tag.
            if (this.permissionSet != null)
            {
                str += this.permissionSet.ToString();
            }

            str += "</t:TasksFolder>";

            return str;
        }

        public override string ToString()
        {
            // Returns the display name when present, otherwise whatever Folder's ToString returns.
            if (this.displayName != null)
            {
                return this.displayName;
            }
            else
            {
                return base.ToString();
            }
        }
    }
}
