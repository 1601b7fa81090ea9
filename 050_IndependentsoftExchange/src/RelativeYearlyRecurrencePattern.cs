using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents the recurrence associated with a recurring event that repeats on a specified day or days in the week or on an absolute day in a specified month in a given year.
    /// </summary>
    public class RelativeYearlyRecurrencePattern:RecurrencePattern, TaskRecurrencePattern, TimeChangePattern
    {
        /// <summary>
        /// The constructor stores the caller's list by reference, and a null list makes ToString
        /// throw on days.Count.
        /// </summary>
        private IList<DayOfWeek> days = new List<DayOfWeek>(); 
        private DayOfWeekIndex dayIndex = DayOfWeekIndex.None;
        private Month    month = Month.None;

        /// <summary>
        /// Initializes RelativeYearlyRecurrencePattern class.
        /// </summary>
        public RelativeYearlyRecurrencePattern()
        {
        }

        /// <summary>
        /// Initializes RelativeYearlyRecurrencePattern class with the specified month, days and day index.
        /// </summary>
        /// <param name="month">An enumeration value that represents the number of the month when a calendar series that recurs yearly occurs.</param>
        /// <param name="days">A collection of DayOfWeek enumeration that represents the days of length of month.</param>
        /// <param name="dayIndex">An enumeration value that represents the day of the month when a calendar series that recurs monthly occurs.</param>
        public RelativeYearlyRecurrencePattern(Month month, IList<DayOfWeek> days, DayOfWeekIndex dayIndex) 
        {
            this.month = month;
            this.days  = days;
            this.dayIndex = dayIndex;
        }

        /// <summary>
        /// The reader must be on the opening RelativeYearlyRecurrence element and is left on its
        /// end tag.
        /// </summary>
        internal RelativeYearlyRecurrencePattern(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "DaysOfWeek" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string daysOfWeekString = reader.ReadString();
                    if (daysOfWeekString != null && daysOfWeekString.Length > 0)
                    {
                        // The list is split on single spaces and empty entries are dropped, so
                        // extra spaces never produce a day.
                        string[] daysOfWeek = daysOfWeekString.Split(' ');
                        for (int i = 0; i < daysOfWeek.Length; i++)
                        {
                            if (daysOfWeek[i] != null && daysOfWeek[i].Length > 0)
                            {
                                // Repeated DaysOfWeek elements add to the list that is already
                                // there.
                                days.Add(EnumUtil.ParseDayOfWeek(daysOfWeek[i]));
                            }
                        }
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DayOfWeekIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string dayIndexString = reader.ReadString();
                    if (dayIndexString != null && dayIndexString.Length > 0)
                    {
                        dayIndex = EnumUtil.ParseDayOfWeekIndex(dayIndexString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Month" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string monthString = reader.ReadString();
                    if (monthString != null && monthString.Length > 0)
                    {
                        // Month here goes through ParseMonth, the same form ToString writes back,
                        // not the numeric one used by RecurringDayTransition.
                        month = EnumUtil.ParseMonth(monthString);
                    }
                }

                // Exit at the closing RelativeYearlyRecurrence tag, or return at once when the
                // element is self-closing.
                if (reader.LocalName == "RelativeYearlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        ///<returns>
        /// A string that represents the current RelativeYearlyRecurrencePattern component.
        ///</returns>
        public override string ToString()
        {
            // The elements are written in this order: DaysOfWeek, then DayOfWeekIndex, then Month.
            // Each is left out when empty or None.
            string xml = "<t:RelativeYearlyRecurrence>";
            if (days.Count > 0)
            {
                xml += "<t:DaysOfWeek>";
                for (int i = 0; i < days.Count; i++)
                {
                    xml += EnumUtil.ParseDayOfWeek(days[i]);
                    if (i < days.Count - 1)
                    {
                        xml += " ";
                    }
                }
                xml += "</t:DaysOfWeek>";
            }
            if (dayIndex != DayOfWeekIndex.None)
            {
                xml += "<t:DayOfWeekIndex>" + EnumUtil.ParseDayOfWeekIndex(dayIndex) + "</t:DayOfWeekIndex>";
            }

            // Month.None means unset and writes no Month element.
            if (month != Month.None)
            {
                xml += "<t:Month>" + EnumUtil.ParseMonth(month) + "</t:Month>";
            }

            xml += "</t:RelativeYearlyRecurrence>";

            return xml;
        }

        /// <summary>
        /// Gets a collection of DayOfWeek enumeration that represents the days of length of month.
        /// </summary>
        public IList<DayOfWeek> Days
        {
            get{ return days;}
        }

        /// <summary>
        /// Gets or sets an enumeration value that represents the day of the month when a calendar series that recurs monthly occurs.
        /// </summary>
        public DayOfWeekIndex DayIndex
        {
            get{return dayIndex;}
            set{dayIndex = value;}
        }

        /// <summary>
        /// Gets or sets an enumeration value that represents the number of the month when a calendar series that recurs yearly occurs.
        /// </summary>
        public Month Month
        {
            get{ return month;}
            set{ month = value;}
        }
    }
}
