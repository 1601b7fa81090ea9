/*
 * Reads one discovery search configuration from an Exchange types-namespace XML fragment and
 * exposes it read-only. The internal constructor passes an already positioned XmlTextReader to
 * Parse, which consumes children until the DiscoverySearchConfiguration element ends. Each
 * SearchableMailbox element is handed to that type's own reader-based constructor. The caller's
 * reader is shared, so on return it sits on the closing or empty configuration element and the
 * caller continues from there.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class DiscoverySearchConfiguration
    {
        private string searchId;
        private string searchQuery;
        /// <summary>
        /// Starts as an empty list, so instances from the public constructor, or from XML without
        /// SearchableMailboxes, return an empty collection rather than null.
        /// </summary>
        private IList<SearchableMailbox> searchableMailboxes = new List<SearchableMailbox>();
        private string inPlaceHoldIdentity;
        private string managedByOrganization;
        
        /// <summary>
        /// Leaves every string property null, since only Parse assigns them.
        /// </summary>
        public DiscoverySearchConfiguration()
	    {
	    }

        internal DiscoverySearchConfiguration(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Each pass checks the current node against the known children, then tests for the end
            // of the configuration, then advances one node.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "SearchId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    searchId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "SearchQuery" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    searchQuery = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "SearchableMailboxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Mailboxes are appended in document order, and the nested loop ends on the
                    // SearchableMailboxes end tag, or immediately if that element is empty.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "SearchableMailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            SearchableMailbox searchableMailbox = new SearchableMailbox(reader);
                            searchableMailboxes.Add(searchableMailbox);
                        }

                        if (reader.LocalName == "SearchableMailboxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "InPlaceHoldIdentity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    inPlaceHoldIdentity = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ManagedByOrganization" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    managedByOrganization = reader.ReadString();
                }

                // Both exits leave Parse: break on the end tag, and return when the configuration
                // element itself is empty, so nothing after it is consumed.
                if (reader.LocalName == "DiscoverySearchConfiguration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        public string SearchId
        {
            get { return searchId; }
        }

        public string SearchQuery
        {
            get { return searchQuery; }
        }

        public IList<SearchableMailbox> SearchableMailboxes
        {
            // Returns the field itself, not a copy, so changes made through it alter this
            // instance.
            get { return searchableMailboxes; }
        }

        public string InPlaceHoldIdentity
        {
            get { return inPlaceHoldIdentity; }
        }

        public string ManagedByOrganization
        {
            get { return managedByOrganization; }
        }
    }
}
