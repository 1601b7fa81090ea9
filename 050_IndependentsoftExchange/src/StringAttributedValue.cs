/*
 * Reads an XML element that holds a Value string and a list of Attribution strings into a
 * read-only object. Parse starts from the reader's current position and reads up to the end of the
 * enclosing StringAttributedValue element.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class StringAttributedValue
	{
		#region Member Variables

		/// <summary>
		/// Stays null if no Value element appears.
		/// </summary>
		private string		value;

		private IList<string>		attributions		= new List<string>();

		#endregion

		public StringAttributedValue()
		{

		}

		internal StringAttributedValue(System.Xml.XmlTextReader reader)   
		{
			Parse(reader);
		}
        
		private void Parse(System.Xml.XmlTextReader reader)   
		{            
			// The caller must position the reader at or inside a StringAttributedValue element.
			// The loop stops at that element's end tag and leaves the reader there.
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					value = reader.ReadString();
				}
                else if(reader.IsStartElement() && reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while(true)
                    {
                        if(reader.IsStartElement() && reader.LocalName == "Attribution" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string attribution = reader.ReadString();
                            attributions.Add(attribution);
                        }
                        
                        // An empty Attributions element breaks the loop at once, leaving the list
                        // empty.
                        if(reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    
                        reader.Read();
                    }
                }
				
				// Only the exact local name StringAttributedValue ends the parse; child names such
				// as Value or Attributions never match it.
				if(reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					if(reader.IsEmptyElement)
					{
						return;
					}
				}
                
				reader.Read();
			}
		}

		public string Value
		{
			get { return value; }
		}

		public IList<string> Attributions
		{
			get { return attributions; }
		}
	}
}
