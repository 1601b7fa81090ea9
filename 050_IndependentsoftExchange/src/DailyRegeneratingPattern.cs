using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A task pattern that carries only an interval. Serializes to the t:DailyRegeneration
	/// element.
	/// </summary>
	public class DailyRegeneratingPattern : TaskRecurrencePattern
	{
		private int interval = 0;
		
		internal DailyRegeneratingPattern(XmlTextReader reader) 
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads forward until the DailyRegeneration end tag, or stops at once on an empty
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
			    if (reader.LocalName == "DailyRegeneration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
			string xml = "<t:DailyRegeneration>";

			// An interval of zero or less is left out of the XML.
			if(interval > 0)
			{
				xml += "<t:Interval>" + interval + "</t:Interval>";
			}

			xml +=  "</t:DailyRegeneration>";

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
