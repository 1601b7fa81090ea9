using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// An occurrence deleted from a recurring series.
	/// </summary>
	public class DeletedOccurrence
	{
		internal DeletedOccurrence(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads until the DeletedOccurrence end tag, or stops at once on an empty element.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.LocalName == "DeletedOccurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
				{
					break;
				}

				reader.Read();
			}
		}
	}
}
