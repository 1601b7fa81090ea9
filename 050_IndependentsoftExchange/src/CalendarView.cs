using System;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a calendar view of appointments and meetings.
	/// </summary>
	public class CalendarView : View
	{
        /// <summary>
        /// DateTime.MinValue, the default, means the bound is not set and is left out of the XML.
        /// </summary>
        private DateTime startTime;
        private DateTime endTime;
		
		/// <summary>
		/// Initializes a new instance of the CalendarView class. This constructor does not set the beginning or ending date-time point of the CalendarView object. These must be set using the StartTime and EndTime properties before sending this object to the server.
		/// </summary>
		public CalendarView()
		{					
			
		}
         
        /// <summary>
        /// Initializes a new instance of the CalendarView class by using the specified start and end times. 
        /// </summary>
        /// <param name="startTime">The beginning of the calendar view. The value is set as a DateTime.</param>
        /// <param name="endTime">The end of the calendar view. The value is set as a DateTime.</param>
		public CalendarView(DateTime startTime, DateTime endTime)
		{		
            this.startTime = startTime;
            this.endTime = endTime;
		}

		/// <summary>
		/// Initializes a new instance of the CalendarView class by using the specified start and end times and the maximum number of appointments to display per function call. 
		/// </summary>
		/// <param name="startTime">The beginning of the calendar view. The value is set as a DateTime.</param>
		/// <param name="endTime">The end of the calendar view. The value is set as a DateTime.</param>
		/// <param name="maxEntriesReturned">The maximum number of returned appointments. Sets the MaxEntriesReturned property.</param>
		public CalendarView(DateTime startTime , DateTime endTime , int maxEntriesReturned)
		{			
            this.startTime = startTime;
            this.endTime = endTime;
			this.maxEntriesReturned = maxEntriesReturned;
		}

        /// <summary>
        /// Returns a self-closing element such as &lt;m:CalendarView
        /// StartDate="2024-01-01T08:00:00.000Z"/&gt;; only attributes with set values appear.
        /// </summary>
        internal override string ToXml(string localName)
        {
            string patternXml;

            patternXml = "<" + localName;

            // A limit of zero or a negative number is not sent.
            if (maxEntriesReturned > 0)
            {
                patternXml += " MaxEntriesReturned=\"" + maxEntriesReturned + "\"";
            }

            // Only values later than MinValue are written, so a default DateTime produces no
            // StartDate.
            if (startTime.CompareTo(DateTime.MinValue) > 0)
            {
                // Converted to UTC and written with the invariant culture, so a local 09:00 at
                // UTC+1 is sent as 08:00:00.000Z whatever the device culture. An Unspecified kind
                // is treated as local by ToUniversalTime.
                patternXml += " StartDate=\"" + startTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
            }

            if (endTime.CompareTo(DateTime.MinValue) > 0)
            {
                patternXml += " EndDate=\"" + endTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
            }

            patternXml += "/>";

            return patternXml;
        }

		/// <summary>
		///  Gets or sets the beginning of the calendar view.
		/// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }

            set
            {
                startTime = value;
            }
        }
		
		/// <summary>
		/// Gets or sets the end of the calendar view.
		/// </summary>
        public DateTime EndTime
        {
            get
            {
                return endTime;
            }

            set
            {
                endTime = value;
            }
        }
	}
}
