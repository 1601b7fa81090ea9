/*
 * Holds one highlight term, a scope and a value, read from a Term element of the shared XML
 * reader.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class HighlightTerm
	{
		private string scope;
		private string value;

		public HighlightTerm()
		{

		}

		internal HighlightTerm(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads the Scope and Value text until the closing or empty Term element; either field
		/// stays null if its element is absent.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Scope" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					scope = reader.ReadString();				
				}
				else if(reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					value = reader.ReadString();				
				}				

				if(reader.LocalName == "Term" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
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

		/// <summary>
		/// Returns the value text. When no value was read, as for an instance made with the public
		/// constructor, it falls back to the default object text.
		/// </summary>
		public override string ToString()
		{
			if(value != null)
			{
				return value;
			}
			else
			{
				return base.ToString();
			}
		}

		public string Scope 
		{
			get
			{
				return scope;
			}
		}

		public string Value 
		{
			get
			{
				return value;
			}
		}

	}
}
