using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a recurrence that occurs every Nth day on the same day of month in either N month increments. 
    /// </summary>
    public class AbsoluteMonthlyRecurrencePattern : RecurrencePattern, TaskRecurrencePattern
    {
        private int interval;
        private int dayOfMonth;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public AbsoluteMonthlyRecurrencePattern() 
        {

        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public AbsoluteMonthlyRecurrencePattern(int interval, int dayOfMonth)
        {
            this.interval = interval;
            this.dayOfMonth = dayOfMonth;
        }


        internal AbsoluteMonthlyRecurrencePattern(XmlTextReader reader)
        {
            Parse(reader);
        }


        /// <summary>
        /// Reads Interval and DayOfMonth in any order until the AbsoluteMonthlyRecurrence end tag
        /// or an empty element of that name.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement())
                {
                    if (reader.LocalName == "Interval" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        string intervalText = reader.ReadString();

                        // Empty text keeps the earlier value; text that is not a number makes
                        // int.Parse throw.
                        if (intervalText != null && intervalText.Length > 0) 
                        {
                            interval = int.Parse(intervalText);
                        }
                    }
                    else if (reader.LocalName == "DayOfMonth" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        string dayOfMonthText = reader.ReadString();

                        if (dayOfMonthText != null && dayOfMonthText.Length > 0) 
                        {
                            // The value is not range checked, so 0 or 40 is stored as read.
                            dayOfMonth = int.Parse(dayOfMonthText);
                        }
                    }                  
                }

                // The element name here is AbsoluteMonthlyRecurrence, not the class name.
                if (reader.LocalName == "AbsoluteMonthlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }


        /// <summary>
        /// Returns a XML fragment representing the current AbsoluteMonthlyRecurrencePattern object.
        /// </summary>
        /// <returns>A XML fragment representing the current AbsoluteMonthlyRecurrencePattern object</returns>
        public override string ToString()
        {
            string retval = "<t:AbsoluteMonthlyRecurrence>";
          
            // Zero or negative values count as unset and are left out, so Interval 0 and
            // DayOfMonth 0 write an element with no children.
            if (interval > 0)
            {
                retval += "<t:Interval>" + interval + "</t:Interval>";
            } 
            
            if (dayOfMonth > 0)
            {
                retval += "<t:DayOfMonth>" + dayOfMonth + "</t:DayOfMonth>";
            }

            retval += "</t:AbsoluteMonthlyRecurrence>";
           
            return retval;
        }


        /// <summary>
        /// Gets or sets the interval between occurrences of this recurrence, in months.
        /// </summary>
        public int Interval
        {
            get
            {
                return interval;
            }
            set
            {
                interval = value;
            }
        }


        /// <summary>
        /// Gets or sets the numeric day of month that all occurrences of this recurrence occur on.
        /// </summary>
        public int DayOfMonth
        {
            get
            {
                return dayOfMonth;
            }
            set
            {
                dayOfMonth = value;
            }
        }
    }
}
