/*
 * Holds one day of meeting suggestions read from XML: the date, the day's quality and a list of
 * Suggestion objects. Parse reads from the reader's current position to the end of the
 * SuggestionDayResult element. It hands each Suggestion element to the Suggestion parser on the
 * same reader, so the two must leave the reader where the other expects it.
 */
namespace Independentsoft.Exchange
{
	public class SuggestionDay
	{
        #region Member Variables
        
        /// <summary>
        /// Stays at DateTime.MinValue if no Date element is read.
        /// </summary>
        private System.DateTime date;
        private Independentsoft.Exchange.SuggestionQuality quality = Independentsoft.Exchange.SuggestionQuality.None;

        private System.Collections.Generic.IList<Independentsoft.Exchange.Suggestion> suggestions = new System.Collections.Generic.List<Independentsoft.Exchange.Suggestion>();
        
        #endregion

		public SuggestionDay()
		{
		
		}

		internal SuggestionDay(System.Xml.XmlTextReader reader)  
		{
			Parse(reader);
		}

        /// <exclude/>
        public SuggestionDay(Crestron.SimplSharp.CrestronXml.XmlTextReader reader)
        {
            Parse(reader._reader);
        }
        
		/// <summary>
		/// The caller must position the reader at or inside a SuggestionDayResult element, since
		/// that end tag is what stops the loop.
		/// </summary>
		private void Parse(System.Xml.XmlTextReader reader)  
		{            
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Date" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string temp = reader.ReadString();
					this.date = Independentsoft.Exchange.Util.ParseDateTime(temp);
				}
				else if(reader.IsStartElement() && reader.LocalName == "DayQuality" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string tmp = reader.ReadString();

					if (tmp != null && tmp.Length > 0)
					{
						this.quality = EnumUtil.ParseSuggestionQuality(tmp);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "SuggestionArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						if (reader.IsStartElement() && reader.LocalName == "Suggestion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// The Suggestion constructor leaves the reader on the </Suggestion>
							// end tag. The following Read then moves on to the next array entry.
							Suggestion suggestion = new Suggestion(reader);
							suggestions.Add(suggestion);
						}
						
						// An empty SuggestionArray ends the loop with the list left empty.
						if(reader.LocalName == "SuggestionArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
                    
						reader.Read();
					}
				}
				
                // The element that ends the parse is SuggestionDayResult, not SuggestionDay. An
                // empty SuggestionDayResult returns with every field at its default.
                if(reader.LocalName == "SuggestionDayResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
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

        public System.DateTime Date
        {
            get { return date; }
        }

        public Independentsoft.Exchange.SuggestionQuality Quality
        {
            get { return quality; }
        }

        public System.Collections.Generic.IList<Independentsoft.Exchange.Suggestion> Suggestions
        {
            get { return suggestions; }
        }
	}
}
