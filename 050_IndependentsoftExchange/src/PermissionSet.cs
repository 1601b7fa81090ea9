/*
 * Groups a list of Permission entries and a list of unknown-entry strings read from a
 * PermissionSet element, and writes both back as a t:PermissionSet fragment. Parsing hands each
 * Permission element to the Permission constructor. That constructor leaves the reader on the
 * element's end tag, or on the tag itself when it is empty, so the outer loops can continue from
 * there.
 */
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class PermissionSet
	{
		private System.Collections.Generic.IList<Permission> permissions = new System.Collections.Generic.List<Permission>();
		/// <summary>
		/// Starts empty so ToString can read its Count even when nothing was parsed.
		/// </summary>
		private System.Collections.Generic.IList<string> entries = new System.Collections.Generic.List<string>();
		
		public PermissionSet()
		{
		}

		internal PermissionSet(XmlTextReader reader)
		{			
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{				
				if (reader.IsStartElement() && reader.LocalName == "Permissions" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{				
					// Collects each Permission until the Permissions end tag; the LocalName tests
					// are exact, so the plural wrapper and the singular child never match each
					// other.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "Permission" && reader.NamespaceURI == ExchangeService.typesNamespace)
						{
							Permission permission = new Permission(reader);
                            permissions.Add(permission);
						}
							
						if (reader.LocalName == "Permissions" && reader.NamespaceURI == ExchangeService.typesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}                        
								            
						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "UnknownEntries" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					// A fresh list replaces the starting one, so entries from an earlier
					// UnknownEntries element in the same set are dropped.
					entries = new System.Collections.Generic.List<string>();

					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "UnknownEntry" && reader.NamespaceURI == ExchangeService.typesNamespace)
						{
							string entry = reader.ReadString();							
                            entries.Add(entry);
						}
							
						if (reader.LocalName == "UnknownEntries" && reader.NamespaceURI == ExchangeService.typesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}                        
								            
						reader.Read();
					}
				}
				// This check also runs after either branch, so an empty <t:PermissionSet/> stops
				// on the first pass with both lists empty.
				if (reader.LocalName == "PermissionSet" && reader.NamespaceURI == ExchangeService.typesNamespace)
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

		public override string ToString()
		{
			string xml = "<t:PermissionSet>";

			// The Permissions wrapper is written only when the list has items; null items inside
			// it are skipped.
			if (permissions != null && permissions.Count > 0)
			{
				xml = xml + "<t:Permissions>";

				for (int i = 0; i < permissions.Count; i++)
				{
					if (permissions[i] != null)
					{
						xml = xml + permissions[i].ToString();
					}				
				}
               
				xml = xml + "</t:Permissions>";
			}

			// Entry text is escaped with Util.EncodeEscapeCharacters before it goes between the
			// UnknownEntry tags, and null entries are skipped.
			if (entries.Count > 0)
			{
				xml = xml + "<t:UnknownEntries>";

				for (int i = 0; i < entries.Count; i++)
				{
					if (entries[i] != null)
					{
						xml = xml + "<t:UnknownEntry>" + Util.EncodeEscapeCharacters(entries[i]) + "</t:UnknownEntry>";
					}				
				}
               
				xml = xml + "</t:UnknownEntries>";
			}
			
			xml = xml + "</t:PermissionSet>";

			return xml;	
		}

        public System.Collections.Generic.IList<Permission> Permissions 
        {
            get
            {
                return permissions;
            }            
        }

        public System.Collections.Generic.IList<string> Entries
        {
            get
            {
                return entries;
            }
        }
	}
}
