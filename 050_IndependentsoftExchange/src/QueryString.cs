namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a keyword-based query.
    /// </summary>
    public class QueryString
    {
        private string query;
        private bool resetCache;
        private bool returnHighlightTerms;
        private bool returnDeletedItems;

        /// <summary>
        /// Initialize a new instance of the QueryString object.
        /// </summary>
        public QueryString()
        {            
        }

        /// <summary>
        /// Initialize a new instance of the QueryString object.
        /// </summary>
        /// <param name="query">The string containing the keywords or phrase to find. </param>
        public QueryString(string query)
        {
            this.query = query;
        }

        /// <summary>
        /// Attributes are written only when true. The default false values are expressed by leaving
        /// them out.
        /// </summary>
        internal string ToXml()
        {
            string attributes = "";

            if(resetCache)
            {
                attributes += " ResetCache=\"true\"";
            }

            if (returnHighlightTerms)
            {
                attributes += " ReturnHighlightTerms=\"true\"";
            }

            if (returnDeletedItems)
            {
                attributes += " ReturnDeletedItems=\"true\"";
            }

            // The query is escaped before it is placed as element text, so characters like < and &
            // in the search terms do not break the XML.
            string xml = "<QueryString" + attributes + ">" + Util.EncodeEscapeCharacters(query) + "</QueryString>";

            return xml;
        }

        /// <summary>
        /// The string containing the keywords or phrase to find.
        /// </summary>		
        public string Query
        {
            get
            {
                return query;
            }
            set
            {
                query = value;
            }
        }

        /// <summary>
        /// Instructs the Exchange server to reset the query cache instead of using the cached query string. 
        /// </summary>	
        public bool ResetCache
        {
            get
            {
                return resetCache;
            }
            set
            {
                resetCache = value;
            }
        }

        /// <summary>
        /// Determines if search terms should be returned.
        /// </summary>	
        public bool ReturnHighlightTerms
        {
            get
            {
                return returnHighlightTerms;
            }
            set
            {
                returnHighlightTerms = value;
            }
        }

        /// <summary>
        /// Determines whether the search should return items that have been deleted. 
        /// </summary>	
        public bool ReturnDeletedItems
        {
            get
            {
                return returnDeletedItems;
            }
            set
            {
                returnDeletedItems = value;
            }
        }
    }
}
