/*
 * Holds managed-folder settings read from an XML response. The internal constructor passes an
 * XmlTextReader to Parse, which moves forward node by node, copying each recognised child of the
 * types namespace into a field, until the closing or empty ManagedFolderInformation element; the
 * properties only return these fields. Children that are absent keep their defaults, and the
 * public constructor leaves every field at its default.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ManagedFolderInformation
	{
		#region Member Variables
		
		private bool canDelete;
		private bool canRename;
		private bool mustDisplayComment;
		private bool hasQuota;
		private bool isRoot;
		private string id;
		private string comment;
		private long storageQuota;
		private long size;
        private string homePage; 
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the ManagedFolderInformation class.
		/// </summary>
		public ManagedFolderInformation()
		{
		}

		internal ManagedFolderInformation(XmlTextReader reader)
		{
			Parse(reader);
		}

		#region Parse

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "CanDelete" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						// Boolean.Parse takes only true or false, case-insensitively; other text
						// throws FormatException, and an empty element is skipped so the flag
						// stays false.
						canDelete = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CanRenameOrMove" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						// The element is CanRenameOrMove, but its value is kept in canRename and
						// returned by CanRename.
						canRename = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MustDisplayComment" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						mustDisplayComment = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "HasQuota" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						hasQuota = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsManagedFoldersRoot" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						isRoot = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ManagedFolderId" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					// Strings are stored without checking, so an empty element gives an empty
					// string rather than null.
					id = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Comment" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					comment = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "StorageQuota" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						// Int64.Parse throws FormatException on non-numeric text and
						// OverflowException beyond the long range; an empty element leaves the
						// value 0.
						storageQuota = Int64.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "FolderSize" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						size = Int64.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "HomePage" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					homePage = reader.ReadString();
				}

				// Checked on every pass, including the first, so a reader already on an empty
				// ManagedFolderInformation element leaves Parse at once with every field at its
				// default.
				if (reader.LocalName == "ManagedFolderInformation" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						// Returning here ends Parse just as the break above does, since nothing
						// follows the loop.
						return;
					}
				}

				reader.Read();
			}
		}

		#endregion

		#region Properties

		public bool CanDelete
		{
			get { return canDelete; }
		}

		public bool CanRename
		{
			get { return canRename; }
		}

		public bool MustDisplayComment
		{
			get { return mustDisplayComment; }
		}

		public bool HasQuota
		{
			get { return hasQuota; }
		}

		public bool IsRoot
		{
			get { return isRoot; }
		}

		public string Id
		{
			get { return id; }
		}

		public string Comment
		{
			get { return comment; }
		}

		public long StorageQuota
		{
			get { return storageQuota; }
		}

		/// <summary>
		/// Returns the value read from the FolderSize element.
		/// </summary>
		public long Size
		{
			get { return size; }
		}

		public string HomePage
		{
			get { return homePage; }
		}

		#endregion
	}
}
