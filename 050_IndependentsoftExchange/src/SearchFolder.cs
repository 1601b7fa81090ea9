/*
 * A search folder that can be filled from an XML reader and written back out as XML for a create
 * request. The reader constructor walks forward from the current node. It copies each recognised
 * child element in the t namespace into the folder fields it inherits. It decodes a fixed set of
 * MAPI extended properties, matched by tag and type, into typed fields and keeps every extended
 * property in the list. ToCreateXml writes its elements in a fixed order: class, display name,
 * parameters, comment, hidden flag, extended properties, then permissions.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class SearchFolder : Folder
	{
        /// <summary>
        /// Criteria for the search, written by ToCreateXml only when not null; Parse never sets it,
        /// so a folder read from XML has null here.
        /// </summary>
        private SearchFolderParameters parameters;

        public SearchFolder()
		{
		}

        public SearchFolder(string displayName)
        {
            this.displayName = displayName;
        }

        public SearchFolder(SearchFolderParameters parameters)
        {
            this.parameters = parameters;
        }

        public SearchFolder(string displayName, SearchFolderParameters parameters)
        {
            this.displayName = displayName;
            this.parameters = parameters;
        }

        public SearchFolder(string displayName, string folderClass)
        {
            this.displayName = displayName;
            this.folderClass = folderClass;
        }

		/// <summary>
		/// Expects the reader on the SearchFolder start element; on return the reader is on its end
		/// element, or still on it if it was self-closing.
		/// </summary>
		internal SearchFolder(XmlTextReader reader)
		{
			Parse(reader);
		}

        public SearchFolderParameters Parameters
        {
            get{ return parameters;}
            set{parameters = value;}
        }

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				// Every branch also requires the t namespace, so an element with the same local
				// name in another namespace is skipped.
				if(reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == Namespace.t)
				{
					this.folderId = new FolderId(reader, "FolderId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == Namespace.t)
				{
					this.parentId = new FolderId(reader, "ParentFolderId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "FolderClass" && reader.NamespaceURI == Namespace.t)
				{
					this.folderClass = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == Namespace.t)
				{
					this.displayName = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ManagedFolderInformation" && reader.NamespaceURI == Namespace.t)
				{
					this.managedFolderInformation = new ManagedFolderInformation(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == Namespace.t)
				{
					this.effectiveRights = new EffectiveRights(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "PermissionSet" && reader.NamespaceURI == Namespace.t)
				{
					this.permissionSet = new PermissionSet(reader);
				}
                else if (reader.IsStartElement() && reader.LocalName == "DistinguishedFolderId" && reader.NamespaceURI == Namespace.t)
                {
                    // An empty DistinguishedFolderId leaves standardFolder unchanged instead of
                    // being parsed.
                    string distinguishedFolderId = reader.ReadString();

                    if (distinguishedFolderId != null && distinguishedFolderId.Length > 0)
                    {
                        this.standardFolder = EnumUtil.ParseStandardFolder(distinguishedFolderId);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == Namespace.t)
				{
					this.retentionTag = new RetentionTag(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == Namespace.t)
				{
					this.archiveTag = new RetentionTag(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "TotalCount" && reader.NamespaceURI == Namespace.t)
				{
					// An empty TotalCount leaves totalCount at its prior value; non-numeric text
					// makes Int32.Parse throw FormatException, and a value above 2147483647 throws
					// OverflowException.
					string count = reader.ReadString();

					if(count != null && count.Length > 0)
					{
						this.totalCount = Int32.Parse(count);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ChildFolderCount" && reader.NamespaceURI == Namespace.t)
				{
					string count = reader.ReadString();

					if(count != null && count.Length > 0)
					{
						this.childFolderCount = Int32.Parse(count);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == Namespace.t)
				{
					// Only properties addressed by a PropertyTag are decoded, and both Tag and
					// Type must equal the known tag, so a same-numbered tag with another type is
					// not decoded.
					ExtendedProperty item = new ExtendedProperty(reader);

					if(item.PropertyPath is PropertyTag)
					{
						PropertyTag propertyTag = (PropertyTag)item.PropertyPath;

						if(propertyTag.Tag == MapiPropertyTag.PR_CONTENT_UNREAD.Tag && propertyTag.Type == MapiPropertyTag.PR_CONTENT_UNREAD.Type)
						{
							// An empty or missing value keeps the previous unread count rather
							// than failing the parse.
							if(item.Value != null && item.Value.Length > 0)
							{
								this.unreadCount = int.Parse(item.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							this.comment = item.Value;
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							this.entryId = item.Value;
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_CREATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_CREATION_TIME.Type)
						{
							this.creationTime = Util.ParseDateTime(item.Value);
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Type)
						{
							this.lastModifiedTime = Util.ParseDateTime(item.Value);
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Tag && propertyTag.Type == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Type)
						{
							if(item.Value != null && item.Value.Length > 0)
							{
								// Size is parsed as Int64, so totals above the Int32 range are
								// kept.
								this.size = Int64.Parse(item.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_ATTR_HIDDEN.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_HIDDEN.Type)
						{
							if(item.Value != null && item.Value.Length > 0)
							{
								// Boolean.Parse accepts "true" or "false" in any case; any other
								// text, such as "1", throws FormatException.
								this.isHidden = Boolean.Parse(item.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_ATTR_READONLY.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_READONLY.Type)
						{
							if(item.Value != null && item.Value.Length > 0)
							{
								this.isReadOnly = Boolean.Parse(item.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_ATTR_SYSTEM.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_SYSTEM.Type)
						{
							if(item.Value != null && item.Value.Length > 0)
							{
								this.isSystem = Boolean.Parse(item.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_SUBFOLDERS.Tag && propertyTag.Type == MapiPropertyTag.PR_SUBFOLDERS.Type)
						{
							if(item.Value != null && item.Value.Length > 0)
							{
								this.hasSubFolders = Boolean.Parse(item.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
						{
							this.searchKey = item.Value;
						}
					}

					// Every extended property, decoded or not, is kept here, and ToCreateXml
					// writes all of them back out.
					this.extendedProperties.Add(item);
				}

				// The end test runs after every branch, including after a child constructor has
				// moved the reader, so the loop stops on the SearchFolder end element.
				if(reader.LocalName == "SearchFolder" && reader.NamespaceURI == Namespace.t)
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						// A self-closing SearchFolder has no children and no end element, so
						// parsing stops here without reading further.
						return;
					}
				}

				// Moves to the next node only when no branch ended the loop; child constructors
				// have already read past their own elements.
				reader.Read();
			}
		}

		internal override string ToCreateXml()
		{
			string xml = "<t:SearchFolder>";

			// Null text fields are left out entirely; present ones are escaped with
			// Util.EncodeEscapeCharacters before being placed between tags.
			if(folderClass != null)
			{
				xml += "<t:FolderClass>" + Util.EncodeEscapeCharacters(folderClass) + "</t:FolderClass>";
			}

			if(displayName != null)
			{
				xml += "<t:DisplayName>" + Util.EncodeEscapeCharacters(displayName) + "</t:DisplayName>";
			}

            if (parameters != null)
            {
                // The output of parameters.ToString is inserted without escaping, so it must
                // already be valid markup.
                xml += parameters.ToString();
            }

			if(comment != null)
			{
				// The comment has no element of its own here and is written as a PR_COMMENT
				// extended property.
				ExtendedProperty commentProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
				xml += commentProperty.ToString();
			}

			// Only true is written; a false hidden flag produces no PR_ATTR_HIDDEN element at all.
			if(isHidden)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_ATTR_HIDDEN, true);

				xml += extendedProperty.ToString();
			}

			for(int i = 0; i < extendedProperties.Count; i++)
			{
				xml += extendedProperties[i].ToString();
			}

			if(permissionSet != null)
			{
				xml += permissionSet.ToString();
			}

			xml += "</t:SearchFolder>";

			return xml;
		}

		public override string ToString()
		{
			// Gives the display name when one is set, for example "Unread mail"; otherwise it
			// falls back to the base ToString.
			if(displayName != null)
			{
				return displayName;
			}

			return base.ToString();
		}
	}
}
