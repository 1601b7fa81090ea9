/*
 * Reads and writes a calendar-typed folder. The reader constructor walks XML nodes and fills the
 * state inherited from Folder, plus a calendar-specific permission set. ToCreateXml turns that
 * state back into a t:CalendarFolder fragment. Parsing is one loop that dispatches on element
 * local names in the Exchange types namespace and copies selected MAPI extended properties into
 * typed fields. It stops at the CalendarFolder wrapper. The public constructors set only the name
 * and class; every other field keeps its default until parsing.
 */
using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents Calendar folder for use with Exchange Calendar.
    /// </summary>
    public class CalendarFolder : Folder
	{
		#region Member Variables

        /// <summary>
        /// Declared here with the same name as the inherited field, so inside CalendarFolder code
        /// `permissionSet` means this CalendarPermissionSet. Parse fills it and ToCreateXml writes
        /// it; the inherited Folder field is not assigned by this class.
        /// </summary>
        internal CalendarPermissionSet permissionSet;

		#endregion

		#region Constructors and Destructors

		public CalendarFolder()
        {
        }

		public CalendarFolder(string displayName)
		{
			// Writes the inherited internal field directly. Folder's parameterless constructor has
			// already run, so extendedProperties exists and standardFolder is None.
			this.displayName = displayName;
		}

		public CalendarFolder(string displayName, string folderClass)
		{
			this.displayName     = displayName;
			this.folderClass     = folderClass;
		}

		#endregion

		#region Internal Methods
	
        /// <summary>
        /// Folder's parameterless constructor runs first, not Folder(XmlTextReader), so only this
        /// class's Parse reads the stream, and its stop test looks for CalendarFolder rather than
        /// Folder.
        /// </summary>
        internal CalendarFolder(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Each pass lets the matching branch consume the current element, then tests for the
			// end of the CalendarFolder wrapper, then Read steps to the next node. Nodes that
			// match no branch are simply stepped over.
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
					permissionSet = new CalendarPermissionSet(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DistinguishedFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
					
					// An empty DistinguishedFolderId leaves standardFolder at None, the value from
					// the Folder field initializer.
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
					// TotalCount keeps 0.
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
					// Every ExtendedProperty is appended to extendedProperties below, whether or
					// not its tag is recognized; recognized tags are also copied into typed
					// fields. Example: tag PR_CONTENT_UNREAD with Value "7" sets unreadCount to 7,
					// and the property stays in the list.
					ExtendedProperty property = new ExtendedProperty(reader);

					if (property.PropertyPath is PropertyTag)
					{
						PropertyTag propertyTag = (PropertyTag)property.PropertyPath;

						// Both Tag and Type must match. A property with a known tag but a
						// different type is only kept in the list.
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
								size = long.Parse(property.Value);
							}
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_ATTR_HIDDEN.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_HIDDEN.Type)
						{
							if (property.Value != null && property.Value.Length > 0)
							{
								// bool.Parse accepts "true" or "false" in any letter case and
								// throws on other text such as "1".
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

				// The loop stops on the CalendarFolder end tag or on an empty <t:CalendarFolder/>.
				// A non-empty start tag of the wrapper falls through to Read so that its children
				// are visited.
				if (reader.LocalName == "CalendarFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// Comment and a true isHidden are emitted as PR_COMMENT and PR_ATTR_HIDDEN extended
        /// properties ahead of the stored list. The markup of extended properties and permissions
        /// comes from their own ToString.
        /// </summary>
        internal override string ToCreateXml() 
        {
            string xml = "<t:CalendarFolder>";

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

            // Only a true value is written; false adds no element.
            if (isHidden)
            {
                ExtendedProperty hiddenProperty = new ExtendedProperty(MapiPropertyTag.PR_ATTR_HIDDEN, true);
                xml += hiddenProperty.ToString();
            }

            for (int i = 0; i < extendedProperties.Count; i++)
            {
                xml += extendedProperties[i].ToString();
            }

            // This writes the CalendarPermissionSet declared in this class.
            if (permissionSet != null)
            {
                xml += permissionSet.ToString();
            }

            xml += "</t:CalendarFolder>";

            return xml;
        }

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the display name when it is set. Otherwise Folder.ToString finds the same null
		/// name and falls back to object.ToString, which gives the full type name.
		/// </summary>
		public override string ToString()
		{
			if (displayName != null)
			{
				return displayName;
			}

			return base.ToString();
		}

		#endregion

		#region Properties

		public CalendarPermissionSet PermissionSet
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

		#endregion
	}
}
