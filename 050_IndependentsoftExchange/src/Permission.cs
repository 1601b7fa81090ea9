/*
 * Represents one folder permission entry: a user, five yes/no rights, edit and delete scopes, read
 * access and an overall level. It is either filled by the caller through its properties or parsed
 * from a Permission element by the internal constructor, and ToString writes it back as a
 * t:Permission XML fragment. Parsing and writing are not symmetric: parsing keeps whatever the
 * reply holds, while writing drops false flags and None scopes but always emits the level.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class Permission
	{
		private UserId userId = null;
		/// <summary>
		/// The flags default to false and the three scopes to None; these defaults are also the
		/// values ToString treats as not set and leaves out.
		/// </summary>
		private bool canCreateItems = false;
		private bool canCreateSubFolders = false;
		private bool isFolderOwner = false;
		private bool isFolderVisible = false;
		private bool isFolderContact = false;
		private PermissionAction editItems = PermissionAction.None;
		private PermissionAction deleteItems = PermissionAction.None;
		private PermissionReadAccess readItems = PermissionReadAccess.None;
		private PermissionLevel level = PermissionLevel.None;        

		/// <summary>
		/// Public so a permission can be built from scratch and set through the properties before
		/// it is serialized.
		/// </summary>
		public Permission()
		{
		}

		internal Permission(XmlTextReader reader)
		{			
			Parse(reader);
		}

		/// <summary>
		/// Expects the reader on the Permission start tag. Each matching child element in the types
		/// namespace sets one field, and unknown elements are passed over. The loop returns with
		/// the reader on the Permission end tag, or still on the start tag when the element is
		/// empty.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{				
				// The UserId constructor takes over the reader for the nested user element; the
				// branches form an else-if chain, so at most one child is handled per pass.
				if (reader.IsStartElement() && reader.LocalName == "UserId" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					userId = new UserId(reader);                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "CanCreateItems" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string canCreateItemsStr = reader.ReadString();

					// Empty text leaves the default false; bool.Parse accepts "true" or "false" in
					// any letter case and throws FormatException for anything else, such as "1".
					if (canCreateItemsStr != null && canCreateItemsStr.Length > 0)
					{
						canCreateItems = bool.Parse(canCreateItemsStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "CanCreateSubFolders" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string canCreateSubFoldersStr = reader.ReadString();

					if (canCreateSubFoldersStr != null && canCreateSubFoldersStr.Length > 0)
					{
						canCreateSubFolders = bool.Parse(canCreateSubFoldersStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsFolderOwner" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string isFolderOwnerStr = reader.ReadString();

					if (isFolderOwnerStr != null && isFolderOwnerStr.Length > 0)
					{
						isFolderOwner = bool.Parse(isFolderOwnerStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsFolderVisible" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string isFolderVisibleStr = reader.ReadString();

					if (isFolderVisibleStr != null && isFolderVisibleStr.Length > 0)
					{
						isFolderVisible = bool.Parse(isFolderVisibleStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsFolderContact" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string isFolderContactStr = reader.ReadString();

					if (isFolderContactStr != null && isFolderContactStr.Length > 0)
					{
						isFolderContact = bool.Parse(isFolderContactStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "EditItems" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string editItemsStr = reader.ReadString();

					// The three scope elements go through EnumUtil in the same way; an empty
					// element keeps None.
					if (editItemsStr != null && editItemsStr.Length > 0)
					{
						editItems = EnumUtil.ParsePermissionAction(editItemsStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "DeleteItems" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string deleteItemsStr = reader.ReadString();

					if (deleteItemsStr != null && deleteItemsStr.Length > 0)
					{
						deleteItems = EnumUtil.ParsePermissionAction(deleteItemsStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "ReadItems" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string readItemsStr = reader.ReadString();

					if (readItemsStr != null && readItemsStr.Length > 0)
					{
						readItems = EnumUtil.ParsePermissionReadAccess(readItemsStr);
					}                  
				}
				else if (reader.IsStartElement() && reader.LocalName == "PermissionLevel" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					string levelStr = reader.ReadString();

					if (levelStr != null && levelStr.Length > 0)
					{
						level = EnumUtil.ParsePermissionLevel(levelStr);
					}                  
				}

				// Checked on every pass, including the first, when the reader still sits on the
				// start tag, so an empty <t:Permission/> ends parsing with no children read.
				if (reader.LocalName == "Permission" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					if (reader.NodeType == XmlNodeType.EndElement) 
					{
						break;
					} 

					if (reader.IsEmptyElement)
					{
                        break;
					}
				}
				
				reader.Read();
			}
		}

		/// <summary>
		/// Builds the fragment by concatenation in a fixed order: user, the five flags, edit,
		/// delete, read, then level.
		/// </summary>
		public override string ToString()
		{
			string xml = "<t:Permission>";
                        
			if (userId != null)
			{
				xml = xml + userId.ToXml();
			}

			// Flags are written only when true, so a false flag and an unset one give the same
			// output.
			if (canCreateItems)
			{
				xml = xml + "<t:CanCreateItems>true</t:CanCreateItems>";
			}

			if (canCreateSubFolders)
			{
				xml = xml + "<t:CanCreateSubFolders>true</t:CanCreateSubFolders>";
			}

			if (isFolderOwner)
			{
				xml = xml + "<t:IsFolderOwner>true</t:IsFolderOwner>";
			}

			if (isFolderVisible)
			{
				xml = xml + "<t:IsFolderVisible>true</t:IsFolderVisible>";
			}

			if (isFolderContact)
			{
				xml = xml + "<t:IsFolderContact>true</t:IsFolderContact>";
			}

			// Example: with EditItems at None and DeleteItems set to a non-None value, the output
			// holds only a t:DeleteItems element between the flags and the level.
			if (editItems != PermissionAction.None)
			{
				xml = xml + "<t:EditItems>" + EnumUtil.ParsePermissionAction(editItems) + "</t:EditItems>";
			}

			if (deleteItems != PermissionAction.None)
			{
				xml = xml + "<t:DeleteItems>" + EnumUtil.ParsePermissionAction(deleteItems) + "</t:DeleteItems>";
			}

			if (readItems != PermissionReadAccess.None)
			{
				xml = xml + "<t:ReadItems>" + EnumUtil.ParsePermissionReadAccess(readItems) + "</t:ReadItems>";
			}

			// Unlike the other fields, the level is written even when it is None, so every
			// fragment holds a PermissionLevel element.
			xml = xml + "<t:PermissionLevel>" + EnumUtil.ParsePermissionLevel(level) + "</t:PermissionLevel>";
            
			xml = xml + "</t:Permission>";

			return xml;	
		}

		/// <summary>
		/// The setters store values as given; a null UserId simply leaves the user element out of
		/// ToString.
		/// </summary>
		public UserId UserId
        {
            set
            {
               userId = value;               
            }
            get
            {
                return userId;
            }
        }
		
		public bool CanCreateItems
        {
            set
            {
               canCreateItems = value;               
            }
            get
            {
                return canCreateItems;
            }
        }
		
		public bool CanCreateSubFolders
        {
            set
            {
               canCreateSubFolders = value;               
            }
            get
            {
                return canCreateSubFolders;
            }
        }
		
		public bool IsFolderOwner
        {
            set
            {
               isFolderOwner = value;               
            }
            get
            {
                return isFolderOwner;
            }
        }
		
		public bool IsFolderVisible
        {
            set
            {
               isFolderVisible = value;               
            }
            get
            {
                return isFolderVisible;
            }
        }
		
		public bool IsFolderContact
        {
            set
            {
               isFolderContact = value;               
            }
            get
            {
                return isFolderContact;
            }
        }

		public PermissionAction EditItems
        {
            set
            {
               editItems = value;               
            }
            get
            {
                return editItems;
            }
        }
		
		public PermissionAction DeleteItems
        {
            set
            {
               deleteItems = value;               
            }
            get
            {
                return deleteItems;
            }
        }

		public PermissionReadAccess ReadItems
        {
            set
            {
               readItems = value;               
            }
            get
            {
                return readItems;
            }
        }

		public PermissionLevel Level
        {
            set
            {
               level = value;               
            }
            get
            {
                return level;
            }
        }
	}
}
