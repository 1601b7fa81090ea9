/*
 * Maps a contacts folder to and from the Exchange Web Services XML types namespace. The reader
 * constructor hands its XmlTextReader to Parse, which walks forward one node at a time and copies
 * each recognised child element into the inherited Folder fields. Known MAPI extended properties
 * are also decoded into typed fields, while each extended property is still kept in the raw list.
 * ToCreateXml goes the other way, building the create-request element from the same fields by
 * string concatenation, and ToString falls back to the base type when no display name is set.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies a container for storing contacts.
	/// </summary> 
	public class ContactsFolder : Folder
	{
        /// <summary>
        /// Creates a new ContactsFolder instance.
        /// </summary>
		public ContactsFolder ()
		{
		}
        /// <summary>
        /// Creates a new ContactsFolder instance with the specified display name.
        /// </summary>
        /// <param name="displayName">The name to display in the user interface (UI) for the folder.</param>
		public ContactsFolder (string displayName)
		{
			// The fields set here are declared in Folder and not in this class, so the base type
			// owns their storage.
			this.displayName = displayName;
		} 
		
		/// <summary>
		/// Creates a new ContactsFolder instance with the specified display name and folder class.
		/// </summary>
        /// <param name="displayName">The name to display in the user interface (UI) for the folder.</param>
        /// <param name="folderClass">The class of the folder.:http://msdn.microsoft.com/en-us/library/dd585484%28v=exchg.80%29.aspx</param>
		public ContactsFolder (string displayName, string folderClass)
		{
			this.displayName = displayName;
			this.folderClass = folderClass;
		}

        /// <summary>
        /// Expects the reader to be positioned at or before the ContactsFolder start element; Parse
        /// leaves it on the matching end tag, or on the start tag itself when the element is empty.
        /// </summary>
        internal ContactsFolder(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {	
			// The loop ends only through the ContactsFolder checks further down, so a stream that
			// never reaches that element runs until the reader itself throws or fails.
			while(true)
			{						
				if(reader.IsStartElement()  && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					folderId = new FolderId(reader, "FolderId");			
				}
				else if(reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					parentId = new FolderId(reader, "ParentFolderId");			
				}
				else if(reader.IsStartElement() && reader.LocalName == "FolderClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString consumes the element's text and leaves the reader on its end tag,
					// so the reader.Read at the bottom of the loop moves past it to the next
					// sibling.
					folderClass = (reader.ReadString());					
				}
				else if(reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" )
				{
					displayName = (reader.ReadString());			
				}
				else if(reader.IsStartElement() && reader.LocalName == "ManagedFolderInformation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					managedFolderInformation = new ManagedFolderInformation(reader);					
				}
				else if(reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					effectiveRights = new EffectiveRights(reader);					
				}
				else if(reader.IsStartElement() && reader.LocalName == "PermissionSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					permissionSet =  new PermissionSet(reader);					
				}
				else if(reader.IsStartElement() && reader.LocalName == "DistinguishedFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
                    // Empty text is skipped here, so standardFolder keeps whatever value it held
                    // before.
                    if (val!=null && val.Length > 0)
                    {
						standardFolder = EnumUtil.ParseStandardFolder(val);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					retentionTag = new RetentionTag(reader);					
				}
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
				else if(reader.IsStartElement() && reader.LocalName == "TotalCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
                    if (val!=null && val.Length > 0)
                    {
						// Int32.Parse throws on non-numeric text, so only the empty case is
						// guarded; for example "12" sets totalCount to 12, while an empty element
						// leaves it unchanged.
						totalCount = Int32.Parse(val);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ChildFolderCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if(val != null && val.Length > 0)
						{
						childFolderCount = Int32.Parse(val);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					ExtendedProperty extendedProperty = new ExtendedProperty(reader);
					// Only tag-based paths are decoded into fields; paths of any other kind reach
					// the list below without setting anything.
					if( extendedProperty.PropertyPath is PropertyTag)
					{
						PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath; 
						// A match needs both the tag and the type to agree, so the same tag with a
						// different property type is not treated as the known property.
						if(propertyTag.Tag == MapiPropertyTag.PR_CONTENT_UNREAD.Tag && propertyTag.Type == MapiPropertyTag.PR_CONTENT_UNREAD.Type)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								unreadCount = Int32.Parse(extendedProperty.Value);
							}
						}	
						else if(propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							comment = extendedProperty.Value;
						}	
						else if(propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							entryId = extendedProperty.Value;
						}	
						else if(propertyTag.Tag == MapiPropertyTag.PR_CREATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_CREATION_TIME.Type)
						{
							creationTime = Util.ParseDateTime(extendedProperty.Value);
						}						
						else if(propertyTag.Tag == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_LAST_MODIFICATION_TIME.Type)
						{
							lastModifiedTime = Util.ParseDateTime(extendedProperty.Value);
						}	
						else if(propertyTag.Tag == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Tag && propertyTag.Type == MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED.Type)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								size = Int64.Parse(extendedProperty.Value);
							}
						}	
						else if(propertyTag.Tag == MapiPropertyTag.PR_ATTR_HIDDEN.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_HIDDEN.Type)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								// Boolean.Parse accepts "true" or "false" in any letter case and
								// throws on anything else, such as "1".
								isHidden = Boolean.Parse(extendedProperty.Value);
							}
						}	
						else if(propertyTag.Tag == MapiPropertyTag.PR_ATTR_READONLY.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_READONLY.Type)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								isReadOnly = Boolean.Parse(extendedProperty.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_ATTR_SYSTEM.Tag && propertyTag.Type == MapiPropertyTag.PR_ATTR_SYSTEM.Type)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								isSystem = Boolean.Parse(extendedProperty.Value);
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_SUBFOLDERS.Tag && propertyTag.Type == MapiPropertyTag.PR_SUBFOLDERS.Type)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								hasSubFolders = Boolean.Parse(extendedProperty.Value);
							}
						}	
						else if(propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
						{
							searchKey = extendedProperty.Value;
						}						
					}

					// Decoded properties are still added here, so the list holds every extended
					// property found in the order they appeared.
					this.extendedProperties.Add(extendedProperty);
				}

				// Sibling elements with other names are ignored here, and the reader simply
				// advances past them.
				if(reader.LocalName == "ContactsFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					// A self-closing element such as <t:ContactsFolder/> has no end tag, so the
					// loop must stop on the start tag itself or it would read past the folder.
					if(reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();				
			}
        }

        /// <summary>
        /// Builds the folder XML for a create request; child elements are written in the fixed
        /// order FolderClass, DisplayName, extended properties with Comment first, PermissionSet.
        /// </summary>
        internal override string ToCreateXml()
        {
            // The t prefix is not declared in this string, so the result is well-formed only
            // inside an element that binds that prefix.
            string calendarFolderStr = "<t:ContactsFolder>";
			
			// Only null leaves an element out; an empty string still writes an empty FolderClass
			// element.
			if(folderClass != null)
			{
                calendarFolderStr += "<t:FolderClass>" + Util.EncodeEscapeCharacters(folderClass) + "</t:FolderClass>";	
			}
			
			if(displayName!=null)
			{
				calendarFolderStr = calendarFolderStr + "<t:DisplayName>" + Util.EncodeEscapeCharacters(displayName) + "</t:DisplayName>";				
			}
			
			if(comment!=null)
			{
				ExtendedProperty commentProperty = new ExtendedProperty((ExtendedPropertyPath)MapiPropertyTag.PR_COMMENT, comment);
				calendarFolderStr += commentProperty.ToString();
			}
			
			// A false value writes nothing, so the server default applies rather than an explicit
			// false.
			if(isHidden)
			{
				ExtendedProperty isHiddenProperty = new ExtendedProperty((ExtendedPropertyPath)MapiPropertyTag.PR_ATTR_HIDDEN, true);
				calendarFolderStr += isHiddenProperty.ToString();
			}
			
			// List entries follow the comment and hidden properties, in list order; entries parsed
			// from a response are written back as they stand.
			for(int i=0; i < extendedProperties.Count; i++)
			{
				calendarFolderStr += extendedProperties[i].ToString();
			}

            if (permissionSet != null)
            {
                calendarFolderStr += permissionSet.ToString();
            }
			
			calendarFolderStr = calendarFolderStr + "</t:ContactsFolder>";

            return calendarFolderStr;
        }
        /// <summary>
        /// Converter to a String.
        /// </summary>
		public override string ToString()
		{
			// An empty but non-null display name is returned as it is, and does not fall back to
			// the base conversion.
			if(displayName != null)
			{
				return displayName;				
			}
			return base.ToString();
		}

    }
}
