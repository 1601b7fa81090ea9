/*
 * Holds a folder's permission list: CalendarPermission objects plus unknown-entry strings,
 * converted between EWS XML and object form. Parse walks a PermissionSet element with the shared
 * reader. It hands each CalendarPermission child to that class's own parser and collects
 * UnknownEntry texts. ToString rebuilds a t:PermissionSet fragment from both lists, omitting each
 * wrapper whose list is empty. Callers change the contents by editing the lists returned from
 * Permissions and Entries.
 */
using System.Collections.Generic;
using System.Xml;
using Independentsoft.Exchange;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies the complete set of permissions on a folder.
	/// </summary>
	public class CalendarPermissionSet
	{
        private IList<CalendarPermission> permissions = new List<CalendarPermission>();
        /// <summary>
        /// Parse replaces this list instead of adding to it, so a reference taken from Entries
        /// beforehand does not see the parsed values.
        /// </summary>
        private IList<string> entries = new List<string>();

		public CalendarPermissionSet()
		{
			
		}
		
		/// <summary>
		/// Expects the reader on the PermissionSet start element. Parsing stops on its end tag, or
		/// on the element itself when it is self-closing.
		/// </summary>
		internal CalendarPermissionSet(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{							
				if(reader.IsStartElement() && reader.LocalName == "CalendarPermissions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    // Each CalendarPermission parser leaves the reader on its own end tag, which
                    // this loop then reads past.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "CalendarPermission" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            CalendarPermission permission = new CalendarPermission(reader);
                            permissions.Add(permission);
                        }

                        // A self-closing <CalendarPermissions/> breaks here on the first pass and
                        // adds nothing.
                        if (reader.LocalName == "CalendarPermissions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                break;
                            }
                            else if (reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
				}

				else if(reader.IsStartElement() && reader.LocalName == "UnknownEntries" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    entries = new List<string>();

                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "UnknownEntry" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Stored as decoded text; ToString escapes it again on output.
                            string entry = reader.ReadString();
                            entries.Add(entry);
                        }

                        if (reader.LocalName == "UnknownEntries" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                break;
                            }
                            else if (reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
				}
			
				// Only PermissionSet ends the outer loop. The inner loops stop on their wrapper's
				// end tag, and the Read below steps past it.
				if(reader.LocalName == "PermissionSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
				
				reader.Read();
			}
		}

		public override string ToString()
		{
			string permissionSetXml = "<t:PermissionSet>";

			// If every item in the list is null, the wrapper is still written, empty. An empty set
			// yields only the PermissionSet open and close tags.
			if(permissions != null && permissions.Count > 0)
			{
				permissionSetXml += "<t:CalendarPermissions>";

				for(int i = 0; i < permissions.Count; i++)
				{
					if(permissions[i] != null)
					{
						permissionSetXml += permissions[i].ToString();
					}
				}

				permissionSetXml += "</t:CalendarPermissions>";
			}

            if (entries.Count > 0)
            {
                permissionSetXml += "<t:UnknownEntries>";

                for (int i = 0; i < entries.Count; i++)
                {
                    if (entries[i] != null)
                    {
                        // Entry text is escaped here, but permissions are not, because each one
                        // writes its own markup.
                        permissionSetXml += "<t:UnknownEntry>" + Util.EncodeEscapeCharacters(entries[i]) + "</t:UnknownEntry>";
                    }
                }

                permissionSetXml += "</t:UnknownEntries>";
            }

			permissionSetXml += "</t:PermissionSet>";

			return permissionSetXml;
		}

		public IList<CalendarPermission> Permissions
        {
            get
            {
                return permissions;
            }
        }

        public IList<string> Entries
        {
            get
            {
                return entries;
            }
        }
	}
}
