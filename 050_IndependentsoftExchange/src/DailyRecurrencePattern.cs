using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Every Interval days; carries only an interval. Serializes to the t:DailyRecurrence
	/// element.
	/// </summary>
	public class DailyRecurrencePattern : RecurrencePattern, TaskRecurrencePattern
	{
		private int interval = 0;
		
		internal DailyRecurrencePattern(XmlTextReader reader) 
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads forward until the DailyRecurrence end tag, or stops at once on an empty
		/// element.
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
			    // This is a separate check, not an else, so a closing tag reached by ReadString
			    // ends the loop in the same pass.
			    if (reader.LocalName == "DailyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

		public override string ToString() 
		{
			string xml = "<t:DailyRecurrence>";

			// An interval of zero or less is left out of the XML.
			if(interval > 0)
			{
				xml += "<t:Interval>" + interval + "</t:Interval>";
			}

			xml +=  "</t:DailyRecurrence>";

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
