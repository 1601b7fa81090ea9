/*
 * Holds a size condition for an Inbox rule: a minimum size and a maximum size, each optional. A
 * value of int.MinValue means the bound is not set. Parse reads either bound from a
 * WithinSizeRange element. ToXml writes back only the bounds that are set; for example, a minimum
 * of 1024 with no maximum gives a WithinSizeRange holding only MinimumSize 1024.
 */
#region Using directives

using System.Xml;
using System.Globalization;

#endregion

namespace Independentsoft.Exchange
{
    /// <summary>
	/// Represents a rule condition that is based on the size of a message in the Inbox.
	/// </summary>

	public class RulePredicateSizeRange
	{		
		/// <summary>
		/// int.MinValue means the bound is unset, which lets ToXml leave it out.
		/// </summary>
		private int minimumSize					=int.MinValue;
		private int maximumSize					=int.MinValue;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public RulePredicateSizeRange()
		{
			
		}

		internal RulePredicateSizeRange(XmlTextReader reader)
		{
			Parse(reader); 
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{				
				if (reader.IsStartElement() && reader.LocalName == "MinimumSize" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					string minimumSizeString =  reader.ReadString();

					// An empty element leaves the bound unset.
					if(minimumSizeString != null && minimumSizeString.Length > 0)
					{
						// Throws FormatException or OverflowException if the text is not an
						// integer that fits in Int32.
						minimumSize = int.Parse(minimumSizeString, CultureInfo.InvariantCulture);
					}					
                }
                else if (reader.IsStartElement() && reader.LocalName == "MaximumSize" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					string maximumSizeString =  reader.ReadString();

					if(maximumSizeString != null && maximumSizeString.Length > 0)
					{
						maximumSize = int.Parse(maximumSizeString, CultureInfo.InvariantCulture);
					}					
                }

				// Checked on every node. Parsing stops at the WithinSizeRange end tag, or at once
				// if the element is empty.
				if (reader.LocalName == "WithinSizeRange" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else
					{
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
			string inner = "<t:WithinSizeRange>";
			
			// Any other value, including 0 and negative numbers, is written out.
			if(minimumSize > int.MinValue)
			{
				inner += "<t:MinimumSize>" + minimumSize + "</t:MinimumSize>";
			}

			if(maximumSize > int.MinValue)
			{
				inner += "<t:MaximumSize>" + maximumSize + "</t:MaximumSize>";
			}
						
			inner += "</t:WithinSizeRange>";
			
			return inner;
		}

		/// <summary>
		/// Gets or sets the minimum size.
		/// </summary>
        public int MinimumSize
		{
			get{return minimumSize;}
			// Setting int.MinValue clears the bound, so ToXml omits it.
			set{minimumSize = value;}
		}

		/// <summary>
		/// Gets or sets the maximum size.
		/// </summary>
        public int MaximumSize
		{
			get{return maximumSize;}
			set{maximumSize = value;}
		}
	}
}
