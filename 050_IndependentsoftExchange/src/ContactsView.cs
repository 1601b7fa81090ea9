namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents the ContactsView element, which specifies the number of contacts to return and the offset where the returned range should start when an item search finds contact items.
    /// </summary>
   public   class ContactsView : View
    {
        private string initialName;
        private string finalName;

        /// <summary>
        /// Creates a new ContactsView instance.
        /// </summary>
        public ContactsView()
        { 
        }
        /// <summary>
        /// Creates a new ContactsView instance with the specified initial and final names.
        /// </summary>
        /// <param name="initialName">The minimum name for a resolved name.</param>
        /// <param name="finalName">The maximum name for a resolved name.</param> 
        public ContactsView(string initialName, string finalName)
        {
            this.initialName = initialName;
            this.finalName = finalName;
        }

        /// <summary>
        /// Creates a new ContactsView instance with the specified initial and final names and maximum return results.
        /// </summary>
        /// <param name="initialName">The minimum name for a resolved name.</param>
        /// <param name="finalName">The maximum name for a resolved name.</param> 
        /// <param name="maxEntriesReturned">The maximum number of items returned as a result of this query.</param>
        public ContactsView(string initialName, string finalName, int maxEntriesReturned)
        {
            this.initialName = initialName;
            this.finalName = finalName;
            this.maxEntriesReturned = maxEntriesReturned;
        }

        /// <summary>
        /// Writes the view as a single self-closing element named by localName; absent parts add no
        /// attribute.
        /// </summary>
        internal override string ToXml(string localName)
        {
            string val = "<" + localName;

            // Zero or a negative limit writes no MaxEntriesReturned attribute, so no limit is
            // sent.
            if (maxEntriesReturned > 0)
            {
                val = val + " MaxEntriesReturned=\"" + maxEntriesReturned + "\"";
            }

            if (initialName != null)
            {
                // Names are escaped because they go inside double-quoted attribute values.
                val = val + " InitialName=\"" + Util.EncodeEscapeCharacters(initialName) + "\"";
            }

            if (finalName != null)
            {
                val = val + " FinalName=\"" + Util.EncodeEscapeCharacters(finalName) + "\"";
            }

            val = val + "/>";

            return val;
        }

       /// <summary>
        /// Gets or sets the minimum name for a resolved name. 
       /// </summary> 
        public string InitialName
        {
            get
            {
                return initialName;
            }
            set 
            {
                initialName = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum name for a resolved name. 
        /// </summary>
        public string FinalName
        {
            get
            {
                return finalName;
            }
            set
            {
                finalName = value;
            }
        }
    }
}
