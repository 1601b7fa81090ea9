using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A domain of the organisation (t:Domain).
	/// </summary>
	public class SmtpDomain
	{
		internal SmtpDomain(XmlTextReader reader)
		{
			// Leaves the reader on the element's last node, as the other parsers do.
			while (!reader.IsEmptyElement && !(reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "Domain"))
			{
				reader.Read();
			}
		}
	}
}
