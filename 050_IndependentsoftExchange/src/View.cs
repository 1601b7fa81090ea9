namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an abstract view, such as calendar view.
	/// </summary>
	public abstract class View
	{      
		/// <summary>
		/// Zero or less means no limit is sent, because CalendarView writes the attribute only when
		/// the value is positive.
		/// </summary>
		internal int maxEntriesReturned;

        /// <summary>
        /// Maximum number of items to be returned from the find operation.
        /// </summary>

        public int MaxEntriesReturned
        {
            get
            {
                return maxEntriesReturned;
            }
            
            set
            {
                maxEntriesReturned = value;
            }
        }

        protected View()
        {
        }

        /// <summary>
        /// Writes the view as a single element with the given local name, which the caller supplies
        /// together with its prefix.
        /// </summary>
        internal abstract string ToXml(string localName);
	}
}
