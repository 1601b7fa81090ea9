using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A domain of the organisation (t:Domain with Name and IncludeSubdomains attributes).
	/// </summary>
	public class SmtpDomain
	{
		private string name;
		private bool includeSubdomains;

		internal SmtpDomain(XmlTextReader reader)
		{
			name = reader.GetAttribute("Name");
			string includeSubdomainsText = reader.GetAttribute("IncludeSubdomains");

			if (includeSubdomainsText != null && includeSubdomainsText.Length > 0)
			{
				includeSubdomains = XmlConvert.ToBoolean(includeSubdomainsText);
			}

			// Leaves the reader on the element's last node, as the other parsers do.
			while (!reader.IsEmptyElement && !(reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "Domain"))
			{
				reader.Read();
			}
		}

		public string Name
		{
			get { return name; }
		}

		public bool IncludeSubdomains
		{
			get { return includeSubdomains; }
		}
	}
}
