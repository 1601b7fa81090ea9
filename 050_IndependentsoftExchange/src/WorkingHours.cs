/*
 * Reads working-hours data from Exchange XML: a time zone plus working periods, each holding
 * weekdays and start and end times. WorkingHours.Parse walks the reader and hands the TimeZone
 * element to SerializableTimeZone and each WorkingPeriod element to the WorkingPeriod constructor.
 * Each of those parses from the reader's current position. Both classes are read-only after
 * parsing, and the default constructors leave empty lists and null values.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class WorkingHours
    {
        private SerializableTimeZone timeZone = null;
        private IList<WorkingPeriod> workingPeriods = new List<WorkingPeriod>();

        public WorkingHours()
        {

        }
        
        internal WorkingHours(XmlTextReader reader) 
        {
            Parse(reader);
        }
        
        /// <summary>
        /// Loops until the WorkingHours end tag, or returns at once if the reader sits on an empty
        /// WorkingHours element. TimeZone stays null when no TimeZone element appears.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while(true)
            {
                if (reader.IsStartElement() && reader.LocalName == "TimeZone" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    timeZone = new SerializableTimeZone(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "WorkingPeriodArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The inner loop collects WorkingPeriod children until the WorkingPeriodArray
                    // end tag or an empty WorkingPeriodArray. The outer loop then resumes from
                    // that position.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "WorkingPeriod" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            WorkingPeriod period = new WorkingPeriod(reader);
                            workingPeriods.Add(period);
                        }

                        if (reader.LocalName == "WorkingPeriodArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types"
                            && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                        
                        reader.Read();
                    }
                }
                
                if (reader.LocalName == "WorkingHours" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

        public SerializableTimeZone TimeZone
        {
            get
            {
                return timeZone;
            }
        }

        public IList<WorkingPeriod> WorkingPeriods
        {
            get
            {
                return workingPeriods;
            }
        }
    }

    public class WorkingPeriod
    {
        private Time startTime = null;
        private Time endTime = null;
        private IList<DayOfWeek> days = new List<DayOfWeek>();

        public WorkingPeriod()
        {

        }

        internal WorkingPeriod(XmlTextReader reader) 
        {
            Parse(reader);
        }

        /// <summary>
        /// Reads the DayOfWeek, StartTimeInMinutes and EndTimeInMinutes children until the
        /// WorkingPeriod end tag or an empty WorkingPeriod. DayOfWeek text may list several days
        /// separated by spaces, and empty pieces are skipped.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while(true)
            {
                if (reader.IsStartElement() && reader.LocalName == "DayOfWeek" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string daysText = reader.ReadString();

                    if(daysText != null && daysText.Length > 0)
                    {
                        string[] day = daysText.Split(' ');

                        for(int i = 0; i < day.Length; i++)
                        {
                            if(day[i] != null && day[i].Length >0)
                            {
                                days.Add(EnumUtil.ParseDayOfWeek(day[i]));
                            }
                        }
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "StartTimeInMinutes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string startTimeText = reader.ReadString();

                    if(startTimeText != null && startTimeText.Length > 0)
                    {
                        // Splits a minute count since midnight into hours and remaining minutes,
                        // so 510 gives Time(8, 30). Non-numeric text makes Int32.Parse throw.
                        int totalMinutes = Int32.Parse(startTimeText);
                        int hours = totalMinutes / 60;
                        int minutes = totalMinutes - (hours * 60);

                        startTime = new Time(hours, minutes);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "EndTimeInMinutes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string endTimeText = reader.ReadString();

                    if(endTimeText != null && endTimeText.Length > 0)
                    {
                        int totalMinutes = Int32.Parse(endTimeText);
                        int hours = totalMinutes / 60;
                        int minutes = totalMinutes - (hours * 60);

                        endTime = new Time(hours, minutes);
                    }
                }

                if (reader.LocalName == "WorkingPeriod" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// The getter returns the live list, so entries added through it change this period.
        /// </summary>
        public IList<DayOfWeek> Days
        {
            get
            {
                return days;
            }
        }

        public Time StartTime
        {
            get
            {
                return startTime;
            }
        }

        public Time EndTime
        {
            get
            {
                return endTime;
            }
        }
    }

}
