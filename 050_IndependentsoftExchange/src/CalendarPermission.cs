/*
 * Holds one user's rights on a calendar folder and converts them between EWS XML and object form.
 * The internal constructor hands an XmlTextReader to Parse. Parse walks forward through the
 * CalendarPermission element and fills fields from the child elements it recognizes, keeping
 * defaults for any that are missing or empty. ToString goes the other way: it writes a t:-prefixed
 * fragment that leaves out false flags and None actions but always includes the permission level.
 * The public properties read and write the same fields, so a permission can be built by hand, or
 * read from a response and written back.
 */
using System;
using System.Xml;
using Independentsoft.Exchange;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents permissions granted to one user.
	/// </summary>
	public class CalendarPermission
	{
		/// <summary>
		/// Null until set or parsed; while null, ToString writes no UserId element.
		/// </summary>
		private UserId				userId;
		private bool 				canCreateItems;
		private bool				canCreateSubFolders;
		private bool				isFolderOwner;
		private bool				isFolderVisible;
		private bool				isFolderContact;
		/// <summary>
		/// None is the default and also means "not set": ToString omits EditItems, DeleteItems and
		/// ReadItems while they hold None.
		/// </summary>
		private PermissionAction	editItems					= PermissionAction.None;
		private PermissionAction	deleteItems					= PermissionAction.None;
		private CalendarPermissionReadAccess	readItems		= CalendarPermissionReadAccess.None;
		/// <summary>
		/// Unlike the other enum fields, level is written by ToString even when it is still None.
		/// </summary>
		private CalendarPermissionLevel			level			= CalendarPermissionLevel.None;

		public CalendarPermission()
		{
			
		}

		/// <summary>
		/// The reader should be on the CalendarPermission start element. The loop ends on that
		/// element's end tag, or on the element itself if it was self-closing, so the caller's next
		/// Read moves past it.
		/// </summary>
		internal CalendarPermission(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Each pass checks the current node, then advances one node. The child checks run
			// before the end check, so a pass that has just read a child's text can still detect
			// the parent's end.
			while(true)
			{							
				if(reader.IsStartElement() && reader.LocalName == "UserId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// UserId parses its own subtree from the shared reader, and the loop resumes
					// from wherever that constructor leaves it.
					userId = new UserId(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "CanCreateItems" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string canCreateItemsText = reader.ReadString();
					
					// An empty element such as <CanCreateItems/> gives empty text and keeps the
					// default false. Text other than true or false (ignoring case and surrounding
					// whitespace) makes Boolean.Parse throw FormatException.
					if(canCreateItemsText != null && canCreateItemsText.Length > 0)
					{
						canCreateItems = Boolean.Parse(canCreateItemsText);
					}			
				}
				else if(reader.IsStartElement() && reader.LocalName == "CanCreateSubFolders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string canCreateSubFoldersText = reader.ReadString();
					
					if(canCreateSubFoldersText != null && canCreateSubFoldersText.Length > 0)
					{
						canCreateSubFolders = Boolean.Parse(canCreateSubFoldersText);
					}			
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsFolderOwner" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string isFolderOwnerText = reader.ReadString();
					
					if(isFolderOwnerText != null && isFolderOwnerText.Length > 0)
					{
						isFolderOwner = Boolean.Parse(isFolderOwnerText);
					}			
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsFolderVisible" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string isFolderVisibleText = reader.ReadString();
					
					if(isFolderVisibleText != null && isFolderVisibleText.Length > 0)
					{
						isFolderVisible = Boolean.Parse(isFolderVisibleText);
					}			
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsFolderContact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string isFolderContactText = reader.ReadString();
					
					if(isFolderContactText != null && isFolderContactText.Length > 0)
					{
						isFolderContact = Boolean.Parse(isFolderContactText);
					}			
				}

                else if (reader.IsStartElement() && reader.LocalName == "EditItems" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string editItemsText = reader.ReadString();

                    if (editItemsText != null && editItemsText.Length > 0)
                    {
                        // EnumUtil maps the text to the enum; empty text keeps None.
                        editItems = EnumUtil.ParsePermissionAction(editItemsText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DeleteItems" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string deleteItemsText = reader.ReadString();

                    if (deleteItemsText != null && deleteItemsText.Length > 0)
                    {
                        deleteItems = EnumUtil.ParsePermissionAction(deleteItemsText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReadItems" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string readItemsText = reader.ReadString();

                    if (readItemsText != null && readItemsText.Length > 0)
                    {
                        readItems = EnumUtil.ParseCalendarPermissionReadAccess(readItemsText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "CalendarPermissionLevel" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string calendarPermissionLevelText = reader.ReadString();

                    if (calendarPermissionLevelText != null && calendarPermissionLevelText.Length > 0)
                    {
                        level = EnumUtil.ParseCalendarPermissionLevel(calendarPermissionLevelText);
                    }
                }
			
				// Only the parent CalendarPermission name ends the loop: either at its end tag, or
				// at once when it was written self-closing and has no children.
				if(reader.LocalName == "CalendarPermission" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement) 
		            {
		                break;
		            }
		            else if(reader.IsEmptyElement)
		            {
		            	break;	
		            }
				}
				
				// Any node not handled above, including unrecognized child elements, is stepped
				// over one node at a time.
				reader.Read();
			}
		}

		public override string ToString()
		{
			// Builds the fragment by string concatenation with the t: prefix. No escaping is done
			// here; UserId supplies its own markup through ToXml.
			string permissionXml = "<t:CalendarPermission>";
			
			if(userId != null)
			{
				permissionXml += userId.ToXml();
			}
			
			// A false flag writes nothing, so false and absent produce the same output, and a
			// false read by Parse is not written back.
			if(canCreateItems)
			{
				permissionXml += "<t:CanCreateItems>true</t:CanCreateItems>";
			}	
			
			if(canCreateSubFolders)
			{
				permissionXml += "<t:CanCreateSubFolders>true</t:CanCreateSubFolders>";
			}
			
			if(isFolderOwner)
			{
				permissionXml += "<t:IsFolderOwner>true</t:IsFolderOwner>";
			}
			
			if(isFolderVisible)
			{
				permissionXml += "<t:IsFolderVisible>true</t:IsFolderVisible>";
			}
			
			if(isFolderContact)
			{
				permissionXml += "<t:IsFolderContact>true</t:IsFolderContact>";
			}
            // This EnumUtil overload turns the enum back into element text.
            if (editItems != PermissionAction.None)
            {
                permissionXml += "<t:EditItems>" + EnumUtil.ParsePermissionAction(editItems) + "</t:EditItems>";
            }

            if (deleteItems != PermissionAction.None)
            {
                permissionXml += "<t:DeleteItems>" + EnumUtil.ParsePermissionAction(deleteItems) + "</t:DeleteItems>";
            }

            if (readItems != CalendarPermissionReadAccess.None)
            {
                permissionXml += "<t:ReadItems>" + EnumUtil.ParseCalendarPermissionReadAccess(readItems) + "</t:ReadItems>";
            }

            // Always written and always last; with the default level this writes whatever text
            // EnumUtil gives for None.
            permissionXml += "<t:CalendarPermissionLevel>" + EnumUtil.ParseCalendarPermissionLevel(level) + "</t:CalendarPermissionLevel>";
			permissionXml += "</t:CalendarPermission>";

			return permissionXml;
		}

		public UserId UserId
		{
			get
			{
				return userId;
			}

			set
			{
				userId = value;
			}
		}
		
		public bool CanCreateItems
		{
			get
			{
				return canCreateItems;
			}
			
			set
			{
				canCreateItems = value;
			}
		}
		
		public bool CanCreateSubFolders
		{
			get
			{
				return canCreateSubFolders;
			}
			
			set
			{
				canCreateSubFolders = value;
			}
		}
		
		public bool IsFolderOwner
		{
			get
			{
				return isFolderOwner;
			}
			
			set
			{
				isFolderOwner = value;
			}
		}
		
		public bool IsFolderVisible
		{
			get
			{
				return isFolderVisible;
			}
			
			set
			{
				isFolderVisible = value;
			}
		}
		
		public bool IsFolderContact
		{
			get
			{
				return isFolderContact;
			}
			
			set
			{
				isFolderContact = value;
			}
		}

        public PermissionAction EditItems
        {
            get
            {
                return editItems;
            }

            set
            {
                editItems = value;
            }
        }

        public PermissionAction DeleteItems
        {
            get
            {
                return deleteItems;
            }

            set
            {
                deleteItems = value;
            }
        }

        public CalendarPermissionReadAccess ReadItems
        {
            get
            {
                return readItems;
            }

            set
            {
                readItems = value;
            }
        }

        public CalendarPermissionLevel Level
        {
            get
            {
                return level;
            }

            set
            {
                level = value;
            }
        }
	}
}
