using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a recurrence that occurs every Nth day of a given month once per year.
    /// </summary>
    public class AbsoluteYearlyRecurrencePattern : RecurrencePattern, TaskRecurrencePattern
    {
        private int dayOfMonth;
        /// <summary>
        /// Month.None marks the month as unset, so ToString leaves the Month element out.
        /// </summary>
        private Month month = Month.None;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public AbsoluteYearlyRecurrencePattern()
        {

        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="month">The month of the year that this recurrence occurs on.</param>
        /// <param name="dayOfMonth">The day of the month that this recurrence occurs on.</param>
        public AbsoluteYearlyRecurrencePattern(Month month, int dayOfMonth)
        {
            this.month = month;
            this.dayOfMonth = dayOfMonth;
        }


        internal AbsoluteYearlyRecurrencePattern(XmlTextReader reader)
        {
            Parse(reader);
        }


        /// <summary>
        /// Reads DayOfMonth and Month in any order until the AbsoluteYearlyRecurrence end tag or an
        /// empty element of that name.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement())
                {
                    if (reader.LocalName == "DayOfMonth" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        string dayOfMonthText = reader.ReadString();

                        // Empty text keeps the earlier value; text that is not a number makes
                        // int.Parse throw.
                        if (dayOfMonthText != null && dayOfMonthText.Length > 0) 
                        {
                            dayOfMonth = int.Parse(dayOfMonthText);
                        }
                    }
                    else if (reader.LocalName == "Month" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        string monthText = reader.ReadString();

                        if (monthText != null && monthText.Length > 0) 
                        {
                            // Month text goes through EnumUtil.ParseMonth; empty text leaves the
                            // month as Month.None.
                            month = EnumUtil.ParseMonth(monthText);
                        }
                    } 
                }

                // The element name here is AbsoluteYearlyRecurrence, not the class name.
                if (reader.LocalName == "AbsoluteYearlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }


        /// <summary>
        /// Returns a XML fragment representing the current AbsoluteYearlyRecurrencePattern object.
        /// </summary>
        /// <returns>A XML fragment representing the current AbsoluteYearlyRecurrencePattern object</returns>
        public override string ToString()
        {
            string retval = "<t:AbsoluteYearlyRecurrence>";
            
            // DayOfMonth is written before Month, and either is left out when unset (0 or less, or
            // Month.None).
            if (dayOfMonth > 0)
            {
                retval += "<t:DayOfMonth>" + dayOfMonth + "</t:DayOfMonth>";
            }

            if (month != Month.None) 
            {
                retval += "<t:Month>" + EnumUtil.ParseMonth(month) + "</t:Month>";
            }

            retval += "</t:AbsoluteYearlyRecurrence>";

            return retval;
        }


        /// <summary>
        /// Gets or sets the numeric day of month that this recurrence occurs on.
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


        /// <summary>
        /// Gets or sets the month of the year that this recurrence occurs on.
        /// </summary>
        public Month Month
        {
            get
            {
                return month;
            }
            set
            {
                month = value;
            }
        }
    }
}
