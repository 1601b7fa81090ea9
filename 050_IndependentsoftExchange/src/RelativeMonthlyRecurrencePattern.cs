using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents the recurrence associated with a recurring event that repeats on a day or days in a month.
    /// </summary>
    public class RelativeMonthlyRecurrencePattern:RecurrencePattern, TaskRecurrencePattern
    {
        /// <summary>
        /// An interval of 0 or below counts as unset and ToString leaves it out.
        /// </summary>
        private int interval = 0;
        /// <summary>
        /// The constructor with arguments stores the caller's list as given instead of copying it,
        /// so later changes to that list show up here; a null list makes ToString throw.
        /// </summary>
        private IList<DayOfWeek> days = new List<DayOfWeek>(); 
        private DayOfWeekIndex dayIndex = DayOfWeekIndex.None;

        /// <summary>
        /// Initializes RelativeMonthlyRecurrencePattern class.
        /// </summary>
        public RelativeMonthlyRecurrencePattern()
        {
        }

        /// <summary>
        /// Initializes RelativeMonthlyRecurrencePattern class with the specified interval, days and day index.
        /// </summary>
        /// <param name="interval">The interval attribute.</param>
        /// <param name="days">A collection of DayOfWeek enumeration that represents the days of length of month.</param>
        /// <param name="dayIndex">An enumeration value that represents the day of the month when a calendar series that recurs monthly occurs.</param>
        public RelativeMonthlyRecurrencePattern(int interval, IList<DayOfWeek> days, DayOfWeekIndex dayIndex) 
        {
            this.interval = interval;
            this.days = days;
            this.dayIndex = dayIndex;
        }

        /// <summary>
        /// The reader must sit on the opening RelativeMonthlyRecurrence element and is left on its
        /// end tag.
        /// </summary>
        internal RelativeMonthlyRecurrencePattern(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Interval" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string intervalString = reader.ReadString();
                    if (intervalString != null && intervalString.Length > 0)
                    {
                        // Parsed with the current culture.
                        interval = Int32.Parse(intervalString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DaysOfWeek" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string daysOfWeekString = reader.ReadString();
                    if (daysOfWeekString != null && daysOfWeekString.Length > 0)
                    {
                        // DaysOfWeek is a space-separated list; empty pieces from doubled or
                        // trailing spaces are skipped. For example, "Monday  Friday" yields two
                        // days.
                        string[] daysOfWeek = daysOfWeekString.Split(' ');
                        for (int i = 0; i < daysOfWeek.Length; i++)
                        {
                            if (daysOfWeek[i] != null && daysOfWeek[i].Length > 0)
                            {
                                // Days are appended to the list, so a second DaysOfWeek element
                                // adds to the first instead of replacing it; duplicates are kept.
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

                // Exit at the closing RelativeMonthlyRecurrence tag, or return at once when the
                // element is self-closing.
                if (reader.LocalName == "RelativeMonthlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// A string that represents the current RelativeMonthlyRecurrencePattern component.
        ///</returns>
        public override string ToString()
        {
            string xml = "<t:RelativeMonthlyRecurrence>";
            if (interval > 0)
            {
                xml += "<t:Interval>" + interval + "</t:Interval>";
            }
            if (days.Count > 0)
            {
                xml += "<t:DaysOfWeek>";
                // The days are joined with single spaces and no space after the last, which is the
                // same form Parse splits apart.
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
            // DayOfWeekIndex.None means unset and is left out.
            if (dayIndex != DayOfWeekIndex.None)
            {
                xml += "<t:DayOfWeekIndex>" + EnumUtil.ParseDayOfWeekIndex(dayIndex) + "</t:DayOfWeekIndex>";
            }
            xml += "</t:RelativeMonthlyRecurrence>";

            return xml;
        }

        /// <summary>
        /// Gets or sets the interval attribute.
        /// </summary>
        public int Interval
        {
            get{ return interval;}
            set{ interval = value;}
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
    }
}
