/*
 * Holds one period read from the Bias, Name and Id attributes of a Period element and writes it
 * back as a self-closing t:Period element; any child content of the element is skipped, not
 * stored.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class Period
	{	
		private Duration bias = null;
		private string name = null;
		private string id = null;

		internal Period()
		{
		}

		internal Period(XmlTextReader reader)
		{			
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			string biasAttribute = reader.GetAttribute("Bias");
			name = reader.GetAttribute("Name");
			id = reader.GetAttribute("Id");
            
			// An absent or empty Bias attribute leaves bias null, so ToString then omits it.
			if (biasAttribute != null && biasAttribute.Length > 0)
			{
				bias = Duration.Parse(biasAttribute);
			}

			// Attributes are read first because advancing the reader moves it off the element; the
			// loop then skips forward to the Period end tag, or stops at once if the element is
			// empty.
			while (true)
			{
				if (reader.LocalName == "Period" && reader.NamespaceURI == ExchangeService.typesNamespace)
				{
					if (reader.NodeType == XmlNodeType.EndElement) 
					{
						break;
					} 

					if (reader.IsEmptyElement)
					{
                        break;
					}
				}
				
				reader.Read();
			}
		}

		public override string ToString()
		{
			string attributes = "";
            
			if (bias != null)
			{
				attributes = attributes + " Bias=\"" + bias.ToString() + "\"";
			}

			if (name != null)
			{
				attributes = attributes + " Name=\"" + Util.EncodeEscapeCharacters(name) + "\"";
			}

			if (id != null)
			{
				attributes = attributes + " Id=\"" + Util.EncodeEscapeCharacters(id) + "\"";
			}

			// Each attribute appears only when its field is non-null, so a period with nothing set
			// prints as <t:Period/>.
			string periodValue = "<t:Period" + attributes + "/>";

			return periodValue;
		}

		public Duration Bias
		{
			get
			{
				return bias;
			}            
		}
		
		public string Name
		{
			get
			{
				return name;
			}            
		}
		
		public string Id
		{
			get
			{
				return id;
			}            
		}
	}
}
