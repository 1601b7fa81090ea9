/*
 * Models a mailbox folder. It holds identity, names, counts, retention tags, permissions and
 * flags, fills them from an XML response, and writes a subset back as a t:Folder create fragment.
 * The reader constructor runs one loop that dispatches on element local names in the types
 * namespace and hands nested elements to their own type's reader constructors. It copies known
 * MAPI extended properties into typed fields while keeping every extended property in a list. Most
 * fields are read-only to callers and change only through parsing. Fields are internal so that
 * subclasses such as CalendarFolder fill them directly.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class Folder
	{
		#region Member Variables

		/// <summary>
		/// Set only by Parse, so this is null for a folder built with a public constructor.
		/// </summary>
		internal FolderId										folderId;
		internal FolderId										parentId;
		internal string											folderClass;
		internal string											displayName;
		internal ManagedFolderInformation						managedFolderInformation;
		internal EffectiveRights								effectiveRights;
		internal PermissionSet									permissionSet;
		/// <summary>
		/// None means no DistinguishedFolderId was parsed; it also stays None when that element is
		/// empty.
		/// </summary>
		internal StandardFolder									standardFolder			= StandardFolder.None;
		internal RetentionTag									retentionTag;
		internal RetentionTag									archiveTag;
		/// <summary>
		/// These counts stay 0 when their element or property is absent or empty, so 0 cannot be
		/// told apart from "not reported".
		/// </summary>
		internal int											totalCount;
		internal int											childFolderCount;
		internal int											unreadCount;
		internal string											comment;
		internal string											entryId;
		/// <summary>
		/// These keep default(DateTime) when the response carries no matching time property.
		/// </summary>
		internal DateTime										creationTime;
		internal DateTime										lastModifiedTime;
		internal long											size;
		internal bool											isHidden;
		internal bool											isReadOnly;
		internal bool											isSystem;
		internal bool											hasSubFolders;
		internal string											searchKey;
		/// <summary>
		/// Created with the object so that Parse and ToCreateXml can add to it and iterate it
		/// without a null check. The ExtendedProperties property returns this same instance, so
		/// items a caller adds are written by ToCreateXml.
		/// </summary>
		internal ExtendedPropertyList							extendedProperties		= new ExtendedPropertyList();

		#endregion

		#region Constructors and Destructors

        public Folder()
        {
        }

		public Folder(string displayName)
		{
			this.displayName = displayName;
		}

		public Folder(string displayName, string folderClass)
		{
			this.displayName     = displayName;
			this.folderClass     = folderClass;
		}

		#endregion

		#region Internal Methods

		internal Folder(XmlTextReader reader)
		{
			// When Parse returns, the reader sits on the Folder end tag or on an empty Folder
			// element.
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Each pass lets the matching branch consume the current element, then checks for the
			// end of the Folder wrapper, then Read advances one node. Nodes that match no branch
			// are passed over.
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					folderId = new FolderId(reader, "FolderId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					parentId = new FolderId(reader, "ParentFolderId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "FolderClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString returns the element's text and leaves the reader on its end tag,
					// which the Read at the bottom of the loop then passes.
					folderClass = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					displayName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ManagedFolderInformation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					managedFolderInformation = new ManagedFolderInformation(reader);
				}
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					effectiveRights = new EffectiveRights(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "PermissionSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					permissionSet = new PermissionSet(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DistinguishedFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
					
					if(value != null && value.Length > 0)
					{
						standardFolder = EnumUtil.ParseStandardFolder(value);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					retentionTag = new RetentionTag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					archiveTag = new RetentionTag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "TotalCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();

					// The guard is needed because int.Parse throws on an empty string; an empty
					// element leaves the count at 0.
					if (value != null && value.Length > 0)
					{
						totalCount = int.Parse(value);
					}

				}
				else if (reader.IsStartElement() && reader.LocalName == "ChildFolderCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						childFolderCount = int.Parse(value);
					}

				}
				else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Every extended property is appended to extendedProperties after the checks
					// below, known tag or not. Known tags also fill a typed field. Example:
					// PR_CONTENT_UNREAD with Value "12" sets unreadCount to 12, and the property
					// remains in the list.
					ExtendedProperty property = new ExtendedProperty(reader);

					if (property.PropertyPath is PropertyTag)
					{
						PropertyTag propertyTag = (PropertyTag)property.PropertyPath;

						// Both Tag and Type must match the MapiPropertyTag constant. A matching
						// tag with another type only lands in the list.
						if (propertyTag.Tag == MapiPropertyTag.PR_CONTENT_UNREAD.Tag && propertyTag.Type == MapiPropertyTag.PR_CONTENT_UNREAD.Type)
						{
							if (property.Value != null && property.Value.Length > 0)
							{
								unreadCount = int.Parse(property.Value);
							}
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							comment = property.Value;
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							entryId = property.Value;
						}
                        else if (propertyTag.Tag == MapiPropertyTag.PR_CREATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_CREATION_TIME.Type)
                        {
                            creationTime = Util.ParseDateTime(property.Value);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Type)
                        {
                            lastModifiedTime = Util.ParseDateTime(property.Value);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Tag && propertyTag.Type == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Type)
                        {
                            if (property.Value != null && property.Value.Length > 0)
                            {
                                // long.Parse is used, so a size such as 3000000000, which is
                                // beyond int range, still fits.
                                size = long.Parse(property.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ATTR_HIDDEN.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_HIDDEN.Type)
                        {
                            if (property.Value != null && property.Value.Length > 0)
                            {
                                // bool.Parse accepts "true" or "false" in any letter case and
                                // throws on other text.
                                isHidden = bool.Parse(property.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ATTR_READONLY.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_READONLY.Type)
                        {
                            if (property.Value != null && property.Value.Length > 0)
                            {
                                isReadOnly = bool.Parse(property.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ATTR_SYSTEM.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_SYSTEM.Type)
                        {
                            if (property.Value != null && property.Value.Length > 0)
                            {
                                isSystem = bool.Parse(property.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_SUBFOLDERS.Tag && propertyTag.Type == MapiPropertyTag.PR_SUBFOLDERS.Type)
                        {
                            if (property.Value != null && property.Value.Length > 0)
                            {
                                hasSubFolders = bool.Parse(property.Value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            searchKey = property.Value;
                        }
					}

                    extendedProperties.Add(property);
				}


				// The loop stops on the Folder end tag or on an empty <t:Folder/>. A non-empty
				// Folder start tag falls through to Read so that its children are visited.
				if (reader.LocalName == "Folder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else   //empty element
					{
						if (reader.IsEmptyElement)
						{
							break;
						}
					}
				}

				reader.Read();
			}

		}

		/// <summary>
		/// Element order is FolderClass, DisplayName, then extended properties with Comment first, then
		/// PermissionSet. Null text fields are left out, and their values are escaped before they
		/// go into the markup.
		/// </summary>
		internal virtual string ToCreateXml() 
        {
            string xml = "<t:Folder>";

            if (folderClass != null)
            {
                xml += "<t:FolderClass>" + Util.EncodeEscapeCharacters(folderClass) + "</t:FolderClass>";
            }

            if (displayName != null)
            {
                xml += "<t:DisplayName>" + Util.EncodeEscapeCharacters(displayName) + "</t:DisplayName>";
            }

            if (comment != null)
            {
                ExtendedProperty commentProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                xml += commentProperty.ToString();
            }

            // Only a true value is written; a false isHidden adds no element to the output.
            if (isHidden)
            {
                ExtendedProperty hiddenProperty = new ExtendedProperty(MapiPropertyTag.PR_ATTR_HIDDEN, true);
                xml += hiddenProperty.ToString();
            }

            // This includes properties collected by Parse as well as any a caller added, written
            // in list order.
            for (int i = 0; i < extendedProperties.Count; i++)
            {
                xml += extendedProperties[i].ToString();
            }

            if (permissionSet != null)
            {
                xml += permissionSet.ToString();
            }

            xml += "</t:Folder>";

            return xml;
        }

		#endregion

		#region Public Methods

		public override string ToString()
		{
			// Falls back to object.ToString, which gives the type's full name, when no display
			// name is set.
			if (displayName != null)
			{
				return displayName;
			}

			return base.ToString();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Read-only; only Parse assigns it.
		/// </summary>
		public FolderId FolderId
		{
			get
			{
				return folderId;
			}
		}

		public FolderId ParentId
		{
			get
			{
				return parentId;
			}
		}

		public string FolderClass
		{
			get
			{
				return folderClass;
			}
			set
			{
				folderClass = value;
			}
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

		public ManagedFolderInformation ManagedFolderInformation
		{
			get
			{
				return managedFolderInformation;
			}
		}

		public EffectiveRights EffectiveRights
		{
			get
			{
				return effectiveRights;
			}
		}

		/// <summary>
		/// Settable so that the permission set assigned here is written by ToCreateXml.
		/// </summary>
		public PermissionSet PermissionSet
		{
			get
			{
				return permissionSet;
			}
			set
			{
				permissionSet = value;
			}
		}

		public StandardFolder StandardFolder
		{
			get
			{
				return standardFolder;
			}
		}

		public RetentionTag RetentionTag
		{
			get
			{
				return retentionTag;
			}
		}

		public RetentionTag ArchiveTag
		{
			get
			{
				return archiveTag;
			}
		}

		public int TotalCount
		{
			get
			{
				return totalCount;
			}
		}

		public int ChildFolderCount
		{
			get
			{
				return childFolderCount;
			}
		}

		public int UnreadCount
		{
			get
			{
				return unreadCount;
			}
		}

		public string Comment
		{
			get
			{
				return comment;
			}
			set
			{
				comment = value;
			}
		}

		public string EntryId
		{
			get
			{
				return entryId;
			}
		}

		public DateTime CreationTime
		{
			get
			{
				return creationTime;
			}
		}

		public DateTime LastModifiedTime
		{
			get
			{
				return lastModifiedTime;
			}
		}

		public long Size
		{
			get
			{
				return size;
			}
		}

		/// <summary>
		/// Unlike IsReadOnly and IsSystem, this is settable, and a true value is written into the
		/// create XML.
		/// </summary>
		public bool IsHidden
		{
			get
			{
				return isHidden;
			}
			set
			{
				isHidden = value;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return isReadOnly;
			}
		}

		public bool IsSystem
		{
			get
			{
				return isSystem;
			}
		}

		public bool HasSubFolders
		{
			get
			{
				return hasSubFolders;
			}
		}

		public string SearchKey
		{
			get
			{
				return searchKey;
			}
		}

		public ExtendedPropertyList ExtendedProperties
		{
			get
			{
				return extendedProperties;
			}
		}
		#endregion
	}
}
