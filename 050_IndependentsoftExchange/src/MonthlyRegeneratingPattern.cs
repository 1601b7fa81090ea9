/*
 * Models a monthly regenerating task recurrence as a single Interval, read from or written back to
 * a MonthlyRegeneration XML element.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class MonthlyRegeneratingPattern : TaskRecurrencePattern
	{
		private int interval;

		public MonthlyRegeneratingPattern()
		{
		}

		public MonthlyRegeneratingPattern(int interval)
		{					
			this.interval = interval;
		}

		internal MonthlyRegeneratingPattern(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{										
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Interval" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						interval = Int32.Parse(item);
					}					
				}			

				// Parsing ends on the MonthlyRegeneration element, whose name differs from the
				// class name.
				if(reader.LocalName == "MonthlyRegeneration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}				
				
				reader.Read();
			}
		}

		public override string ToString()
		{
			string xml = "<t:MonthlyRegeneration>";
			
			// Intervals of 0 or below are left out. Interval 2 yields
			// <t:MonthlyRegeneration><t:Interval>2</t:Interval></t:MonthlyRegeneration>, and
			// interval 0 yields just the empty wrapper.
			if (interval > 0)
			{
				xml += "<t:Interval>" + interval + "</t:Interval>";
			}

			xml += "</t:MonthlyRegeneration>";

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
	}
}
