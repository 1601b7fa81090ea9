/*
 * Holds a weekly recurrence, an interval and a list of weekdays, read from or written as a
 * t:WeeklyRecurrence XML element. The internal constructor parses with a reader positioned at that
 * element. ToString emits the same shape, omitting the parts that are unset.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class WeeklyRecurrencePattern : RecurrencePattern, TaskRecurrencePattern
	{
		private int interval = 0;
		private IList<DayOfWeek> days = new List<DayOfWeek>();

		public WeeklyRecurrencePattern()
		{

		}

		public WeeklyRecurrencePattern(int interval)
		{
			this.interval = interval;
		}

		/// <summary>
		/// Keeps the caller's list by reference, so later changes to it show up in Days and in
		/// ToString.
		/// </summary>
		public WeeklyRecurrencePattern(int interval, IList<DayOfWeek> days)
		{
			this.interval = interval;
			this.days = days;
		}

		internal WeeklyRecurrencePattern(XmlTextReader reader) 
		{
			Parse(reader);
		}

		/// <summary>
		/// Advances until the WeeklyRecurrence end tag or an empty WeeklyRecurrence element.
		/// DaysOfWeek is split on spaces and empty pieces are skipped, so "Monday  Friday" gives
		/// two days. A non-numeric Interval makes Int32.Parse throw.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Interval" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string intervalText = reader.ReadString();

					if(intervalText != null && intervalText.Length > 0)
					{
						interval = Int32.Parse(intervalText);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "DaysOfWeek" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

                if (reader.LocalName == "WeeklyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        break;
                    }
                }

				reader.Read();
			}
		}

		/// <summary>
		/// Omits Interval when it is 0 or less and DaysOfWeek when the list is empty, and joins
		/// days with single spaces.
		/// </summary>
		public override string ToString() 
		{
			string xml = "<t:WeeklyRecurrence>";

			if(interval > 0)
			{
				xml += "<t:Interval>" + interval + "</t:Interval>";
			}

			if(days.Count > 0)
			{
				xml += "<t:DaysOfWeek>";

				for (int i = 0; i < days.Count; i++)
				{
					xml += (EnumUtil.ParseDayOfWeek(days[i]));

					if(i < days.Count-1)
					{
						xml += " ";
					}
				}

				xml += "</t:DaysOfWeek>";
			}
			
			xml +=  "</t:WeeklyRecurrence>";

			return xml;
		}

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

		public IList<DayOfWeek> Days
		{
			get
			{
				return days;
			}
		}
	}
}
