/*
 * Parses the XML reply to a folder-hierarchy sync request into a sync state string, a last-folder
 * flag, and lists of created, updated and deleted folders. The internal constructor hands the
 * stream to Parse, which walks it once with a forward-only reader. Parse fills both this class's
 * fields and status fields inherited from Response. Parsing is a set of nested loops, one per
 * container element (response message, Changes, Create, Update, Delete). Each loop tests the
 * current node, stops on its container's end tag or on a self-closing container, and otherwise
 * reads one node further.
 */
#region

using System.Xml;
using System.IO;
using System.Collections.Generic;

#endregion

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Representation of SyncFoldersResponse response.
	/// </summary>
	public class SyncFoldersResponse:Response
	{
        /// <summary>
        /// Sync state text read from the SyncState element; stays null if the response carries no
        /// such element.
        /// </summary>
        private string state;
        /// <summary>
        /// Defaults to false when IncludesLastFolderInRange is missing or empty.
        /// </summary>
        private bool includesLastFolderInRange;
        /// <summary>
        /// Initialized here so the lists are empty, not null, when the response has no Changes,
        /// Create or Update entries; CalendarFolder, ContactsFolder, TasksFolder and SearchFolder
        /// entries are stored alongside plain Folder entries.
        /// </summary>
        private IList<Folder> createdFolders = new List<Folder>();
        private IList<Folder> updatedFolders = new List<Folder>();
        /// <summary>
        /// Deleted folders are kept only as identifiers, parsed from FolderId elements under
        /// Delete.
        /// </summary>
        private IList<FolderId> deletedFolders = new List<FolderId>();
        
        /// <summary>
        /// Private, so outside code cannot create an instance without going through the stream
        /// constructor and Parse.
        /// </summary>
        private SyncFoldersResponse()
		{
		}
		
        /// <summary>
        /// The whole stream is parsed during construction, so an XmlException or FormatException
        /// raised while reading propagates out of the constructor and no instance is returned.
        /// </summary>
        internal SyncFoldersResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver and DTDs prohibited, a document containing a DOCTYPE makes the
			// reader throw XmlException instead of processing it, and no external resource is
			// fetched.
			reader.XmlResolver = null;
			reader.DtdProcessing = DtdProcessing.Prohibit;
		
			// Outer scan over every node of the stream; it does not stop after the response
			// message is handled, so a second SyncFolderHierarchyResponseMessage would overwrite
			// the scalar fields and append more entries to the three lists.
			while( reader.Read() )
			{
				// IsStartElement moves past whitespace and comments to the next content node
				// before testing. ServerVersionInfo and the change entries use the types
				// namespace, while the message and its status elements use the messages namespace.
				if( reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" )
				{
                    serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if( reader.IsStartElement() && reader.LocalName == "SyncFolderHierarchyResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" )
				{
					string responseClassAttValue = reader.GetAttribute("ResponseClass");
					
					// A missing or empty ResponseClass attribute leaves the inherited
					// responseClass value untouched.
					if( responseClassAttValue != null && responseClassAttValue.Length > 0 )
					{
						responseClass = EnumUtil.ParseResponseClass(responseClassAttValue);
					}

					// Walks the children of the response message node by node until its end tag;
					// each branch consumes an element's content, then control falls through to the
					// end check and a single Read.
					while( true )
					{
						if( reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" )
						{
							// ReadString returns the concatenated text of the element and leaves
							// the reader on the following node, normally the element's end tag.
							message = reader.ReadString();
						}
						else if( reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" )
						{
							string responseCodeValue = reader.ReadString();
							responseCode = EnumUtil.ParseResponseCode(responseCodeValue);
						}
						else if( reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" )
						{
							descriptiveLinkKey = reader.ReadString();
						}
						else if( reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" )
						{
							// Keeps the child markup of MessageXml as a raw string rather than
							// parsing it further.
							xmlMessage = reader.ReadInnerXml();
						}
                        else if (reader.IsStartElement() && reader.LocalName == "SyncState" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            state = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "IncludesLastFolderInRange" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string value = reader.ReadString();

                            if (value != null && value.Length > 0)
                            {
                                // bool.Parse accepts true or false in any letter case; a value
                                // such as 1 throws FormatException, which ends the whole parse.
                                includesLastFolderInRange = bool.Parse(value);
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "Changes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // Loop over the Changes children; Create, Update and Delete may appear
                            // in any order and may repeat, and each gets its own inner loop.
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "Create" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    while (true)
                                    {
                                        // The element name picks the concrete type, so a
                                        // CalendarFolder element yields a CalendarFolder object in
                                        // the list; children with other names are passed over by
                                        // the Read at the bottom of the loop.
                                        if (reader.IsStartElement() && reader.LocalName == "Folder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Folder folder = new Folder(reader);
                                            createdFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "CalendarFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            CalendarFolder folder = new CalendarFolder(reader);
                                            createdFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ContactsFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ContactsFolder folder = new ContactsFolder(reader);
                                            createdFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "TasksFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            TasksFolder folder = new TasksFolder(reader);
                                            createdFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "SearchFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            SearchFolder folder = new SearchFolder(reader);
                                            createdFolders.Add(folder);
                                        }

                                        // For <Create>...</Create> this fires on the end tag; for
                                        // a self-closing <Create/> it fires on the first pass,
                                        // because the start node itself reports IsEmptyElement, so
                                        // nothing is added.
                                        if (reader.LocalName == "Create" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                        {
                                            break;
                                        }

                                        reader.Read();
                                    }
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "Update" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // Same scan as for Create, with the same five element names,
                                    // but entries go to updatedFolders.
                                    while (true)
                                    {
                                        if (reader.IsStartElement() && reader.LocalName == "Folder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            Folder folder = new Folder(reader);
                                            updatedFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "CalendarFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            CalendarFolder folder = new CalendarFolder(reader);
                                            updatedFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "ContactsFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            ContactsFolder folder = new ContactsFolder(reader);
                                            updatedFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "TasksFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            TasksFolder folder = new TasksFolder(reader);
                                            updatedFolders.Add(folder);
                                        }
                                        else if (reader.IsStartElement() && reader.LocalName == "SearchFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            SearchFolder folder = new SearchFolder(reader);
                                            updatedFolders.Add(folder);
                                        }

                                        if (reader.LocalName == "Update" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                        {
                                            break;
                                        }

                                        reader.Read();
                                    }
                                }
                                else if (reader.IsStartElement() && reader.LocalName == "Delete" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    while (true)
                                    {
                                        if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                        {
                                            // The second argument names the element being read.
                                            FolderId folderId = new FolderId(reader, "FolderId");
                                            deletedFolders.Add(folderId);
                                        }

                                        // Example: <Delete><FolderId/><FolderId/></Delete> adds
                                        // two identifiers, then breaks on </Delete>; a
                                        // self-closing <Delete/> adds none and breaks at once.
                                        if (reader.LocalName == "Delete" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                        {
                                            break;
                                        }

                                        reader.Read();
                                    }
                                }

                                // Ends the Changes loop on </Changes>, or at once for an empty
                                // <Changes/>, leaving the reader there for the response message
                                // loop's end check.
                                if (reader.LocalName == "Changes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
                        }

                        // Stops on the message's own end tag or on a self-closing message element;
                        // the outer while then resumes reading after it.
                        if (reader.LocalName == "SyncFolderHierarchyResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
			}
		}

        /// <summary>
        /// Synchronizion state.
        /// </summary>
        public string State
        {
            get
            {
                // Null unless a SyncState element was parsed.
                return state;
            }
        }

        /// <summary>
        /// True if the final folder in the folder hierarchy is included in the response.
        /// </summary>
        public bool IncludesLastFolderInRange
        {
            get
            {
                // False unless the response said otherwise.
                return includesLastFolderInRange;
            }
        }

        /// <summary>
        /// Collection of mailbox folders that were created since the last synchronization.
        /// </summary>
        public IList<Folder> CreatedFolders
        {
            get
            {
                // Returns the live list, not a copy, so changes made by the caller are visible
                // through this object.
                return createdFolders;
            }
        }

        /// <summary>
        /// Collection of mailbox folders whose properties changed since the last synchronization.
        /// </summary>
        public IList<Folder> UpdatedFolders
        {
            get
            {
                // Same live list that Parse filled from Update entries.
                return updatedFolders;
            }
        }

        /// <summary>
        /// Collection of Identifiers for mailbox folders that were deleted since the last synchronization.
        /// </summary>
        public IList<FolderId> DeletedFolders
        {
            get
            {
                // Same live list that Parse filled from Delete entries.
                return deletedFolders;
            }
        }
    }
}
