/*
 * Holds the keyword, hit count and total size from one keyword statistics search result, read from
 * XML. The internal constructor expects the reader on the result element. Parse moves forward node
 * by node and fills each field when it meets the matching child in the types namespace. It stops
 * at the result's end element, or returns at once if the result element is empty.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents statistical data that describes the results of a keyword statistics search. 
    /// </summary>
    public class KeywordStatisticsSearchResult
    {
        private string keyword;
        private int itemHits;
        private long size;

        /// <summary>
        /// Gets keyword.
        /// </summary>
        public string Keyword
        {
            get { return keyword; }
        }

        /// <summary>
        /// Gets number of items that satisfy the keyword.
        /// </summary>
        public int ItemHits
        {
            get { return itemHits; }
        }

        /// <summary>
        /// Gets total size of items that satisfy the keyword.
        /// </summary>
        public long Size
        {
            get { return size; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeywordStatisticsSearchResult"/> class.
        /// </summary>
        public KeywordStatisticsSearchResult()
        {
        }

        internal KeywordStatisticsSearchResult(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                // ReadString takes the element's text. Elements whose names match none of these
                // branches are stepped over by the Read at the bottom of the loop.
                if (reader.IsStartElement() && reader.LocalName == "Keyword" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    keyword = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemHits" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string itemHitsValue = reader.ReadString();
                    // Empty text leaves the count at its default 0. Non-numeric text makes
                    // int.Parse throw.
                    if (itemHitsValue != null && itemHitsValue.Length > 0)
                    {
                        itemHits = int.Parse(itemHitsValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string sizeValue = reader.ReadString();
                    if (sizeValue != null && sizeValue.Length > 0)
                    {
                        // The size is parsed as a long, so totals beyond the int range, such as
                        // 3000000000, still fit.
                        size = long.Parse(sizeValue);
                    }
                }
                
                // This check runs after the field checks on the same node. An end element stops
                // the loop with the reader left on it, and an empty start tag has no children, so
                // the method returns.
                if (reader.LocalName == "KeywordStatisticsSearchResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                // Advances to the next node. Without this line the loop would see the same node
                // forever.
                reader.Read();
            }
        }
    }
}
