/*
 * Holds one time-zone transition rule (bias in minutes, time of day, week order, month, weekday
 * and an optional year) and converts it to and from Exchange Web Services types-namespace XML. The
 * internal reader constructor hands the reader to Parse, which consumes the children of the
 * element named by localName. ToXml builds the reverse as a string with the t: prefix. Public
 * constructors and setters let callers build a rule directly before it is serialized.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class SerializableTimeZoneTime
	{
		/// <summary>
		/// These defaults survive whenever a child element is missing or empty during parsing, so a
		/// rule read from sparse XML reports Bias 0, a fresh Time, Month.None and Monday.
		/// </summary>
		private int offset = 0;
		private Time time = new Time();
		private DayOrder dayOrder;
		private Month month = Month.None;
		private DayOfWeek dayOfWeek = DayOfWeek.Monday;
		/// <summary>
		/// Null means no year, and ToXml then omits the Year element.
		/// </summary>
		private string year = null;

		public SerializableTimeZoneTime()
		{
		}

		public SerializableTimeZoneTime(int offset, Time time, DayOrder dayOrder, Month month, DayOfWeek dayOfWeek)
		{
			this.Offset		= offset;
			this.Time		= time;
			this.DayOrder		= dayOrder;
			this.Month		= month;
			this.DayOfWeek		= dayOfWeek;
		}

		public SerializableTimeZoneTime(int offset, Time time, DayOrder dayOrder, Month month, DayOfWeek dayOfWeek, string year)
		{
			this.Offset		= offset;
			this.Time		= time;
			this.DayOrder		= dayOrder;
			this.Month		= month;
			this.DayOfWeek		= dayOfWeek;
			this.Year		= year;
		}

		/// <summary>
		/// On return the reader sits on the localName end tag, or on the element itself if it was
		/// empty.
		/// </summary>
		internal SerializableTimeZoneTime(XmlTextReader reader, string localName)
		{
			Parse(reader, localName);
		}

		/// <summary>
		/// Each pass checks the current node, reads a recognised child's text with ReadString,
		/// tests for the closing localName, then advances one node. For example, with
		/// &lt;t:Standard&gt;&lt;t:Bias&gt;60&lt;/t:Bias&gt;&lt;/t:Standard&gt; and localName
		/// "Standard", offset becomes 60 and the loop stops on the Standard end tag.
		/// </summary>
		private void Parse(XmlTextReader reader, string localName)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Bias" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                                        string val = reader.ReadString();
                                        // Empty text keeps the default, and non-numeric text makes
                                        // int.Parse throw FormatException.
                                        if (val != null && val.Length > 0)
                                        {
					    offset = int.Parse( val);
                                        }
				}
                                else if(reader.IsStartElement() && reader.LocalName == "Time" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                                        string val = reader.ReadString();
                                        
                                        if (val != null && val.Length > 0)
                                        {
					    time = new Time(val);
                                        }
				}
				else if(reader.IsStartElement() && reader.LocalName == "DayOrder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();

                                        if (val != null && val.Length > 0)
                                        {
					    dayOrder = EnumUtil.ParseDayOrder(val);
                                        }
				}
                                else if(reader.IsStartElement() && reader.LocalName == "Month" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                                        string val = reader.ReadString();
                                        
                                        if (val != null && val.Length > 0)
                                        {
					    month = EnumUtil.ParseMonthAsInt(val);
                                        }
				}
				else if(reader.IsStartElement() && reader.LocalName == "DayOfWeek" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();

                                        if (val != null && val.Length > 0)
                                        {
					    dayOfWeek = EnumUtil.ParseDayOfWeek(val);
                                        }
				}
				// This test also runs after a child has been read, so it catches the enclosing end
				// tag once the last child is consumed.
				if(reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						// A self-closing element has no end tag, so waiting for EndElement would
						// read past it; returning here leaves all defaults.
						return;
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Only Year's text is escaped, because the other values come from an int or from enum
		/// conversions. The t: prefix must be bound by the surrounding document. The Time part is
		/// whatever time.ToString returns, and it is skipped when Time was set to null.
		/// </summary>
		internal string ToXml(string localName)
		{
			string payload = "<t:" + localName + ">";
			payload = payload + "<t:Bias>" + offset + "</t:Bias>";

			if(time != null)
			{
				payload = payload + time.ToString();
			}
        		
            // DayOrder, Month and DayOfWeek are always written, even when they are still at their
            // defaults.
            payload = payload + "<t:DayOrder>" + EnumUtil.ParseDayOrder(dayOrder) + "</t:DayOrder>";
			payload = payload + "<t:Month>" + EnumUtil.ParseMonthAsInt(month) + "</t:Month>";
			payload = payload + "<t:DayOfWeek>" + EnumUtil.ParseDayOfWeek(dayOfWeek) + "</t:DayOfWeek>";
			
			if(year != null)
			{
				payload = payload + "<t:Year>" + Util.EncodeEscapeCharacters(year) + "</t:Year>";
			}

			payload = payload + "</t:" + localName + ">";
			return payload;
		}

		/// <summary>
		/// The number of minutes this time zone differers with UTC. 
		/// </summary>
		public int Offset
		{
			get{return offset;}
			set{offset = value;}
		}
		/// <summary>
		/// The time in hours and minutes of the day when the time changes between standard time and daylight saving time. 
		/// </summary>
		public Time Time
		{
			get{return time;}
			set{time = value;}
		}

		/// <summary>
		/// The week of the month during which the daylight saving time change occurs. 
		/// </summary>
		public DayOrder DayOrder
		{
			get{return dayOrder;}
			set{dayOrder = value;}
		}

		/// <summary>
		/// The month of the year in which the daylight saving time change occurs
		/// </summary>
		public Month Month
		{
			get{return month;}
			set{month = value;}
		}

		/// <summary>
		/// The day of the week on which the daylight saving time change occurs
		/// </summary>
		public DayOfWeek DayOfWeek
		{
			get{return dayOfWeek;}
			set{dayOfWeek = value;}
		}

		/// <summary>
		/// The year in which the daylight saving time change occurs.
		/// </summary>
		public string Year
		{
			get{return year;}
			set{year = value;}
		}
	}
}
