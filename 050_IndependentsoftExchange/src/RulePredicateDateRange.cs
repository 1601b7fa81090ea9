#region Using directives

using System;
using System.Xml;
using System.Globalization;

#endregion

namespace Independentsoft.Exchange
{
    /// <summary>
	/// Represents a rule condition that is based on the date and time that the Microsoft Exchange server receives a message in
	/// the Inbox.
	/// </summary>

	public class RulePredicateDateRange
	{		
		/// <summary>
		/// DateTime.MinValue, the default, means unset; ToXml leaves out any bound that still holds
		/// it.
		/// </summary>
		private DateTime startDate;
		private DateTime endDate;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RulePredicateDateRange()
        {
            
        }

		internal RulePredicateDateRange(XmlTextReader reader)
		{
			Parse(reader); 
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{				
				if (reader.IsStartElement() && reader.LocalName == "StartDateTime" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					string startDateString =  reader.ReadString();
					// A missing bound stays at MinValue and is therefore left out again if this
					// object is written back.
					startDate = Util.ParseDateTime(startDateString);							
                }
                else if (reader.IsStartElement() && reader.LocalName == "EndDateTime" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					string endDateString =  reader.ReadString();
					endDate = Util.ParseDateTime(endDateString);
                }

				if (reader.LocalName == "WithinDateRange" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else
					{
						// A self-closing WithinDateRange carries no bounds, so the method returns
						// with both dates unset.
						if(reader.IsEmptyElement)
						{
							return;
						}
					}
				}

				reader.Read();
			}
		}

		internal string ToXml()
		{	
			string inner = "<t:WithinDateRange>";
			
			// The bound is converted to UTC and written with millisecond precision, for example
			// 2020-01-02T03:04:05.000Z.
			if(startDate.CompareTo(DateTime.MinValue) > 0)
			{
				inner += "<t:StartDateTime>" + startDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:StartDateTime>";
			}

			if(endDate.CompareTo(DateTime.MinValue) > 0)
			{
				inner += "<t:EndDateTime>" + endDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:EndDateTime>";
			}
						
			inner += "</t:WithinDateRange>";
			
			return inner;
		}

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        public DateTime StartDate
		{
			get{return startDate;}
			set{startDate = value;}
		}

		/// <summary>
		/// Gets or sets the end date.
		/// </summary>
		public DateTime EndDate
		{
			get{return endDate;}
			set{endDate = value;}
		}
	}
}
