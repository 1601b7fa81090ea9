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
			interval = ParseInterval(reader, "DailyRecurrence");
		}

		/// <summary>
		/// Reads forward until the end tag of the element named localName, or stops at once on an empty
		/// element, and gives its t:Interval (0 when absent). The daily regeneration pattern reads the same way.
		/// </summary>
		internal static int ParseInterval(XmlTextReader reader, string localName)
		{
			int interval = 0;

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
			    if (reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

			return interval;
		}

		/// <summary>
		/// The element named localName with its t:Interval; an interval of zero or less is left out.
		/// </summary>
		internal static string ToXml(string localName, int interval)
		{
			string xml = "<t:" + localName + ">";

			if(interval > 0)
			{
				xml += "<t:Interval>" + interval + "</t:Interval>";
			}

			xml +=  "</t:" + localName + ">";

			return xml;
		}

		public override string ToString() 
		{
			return ToXml("DailyRecurrence", interval);
		}
	}
}
