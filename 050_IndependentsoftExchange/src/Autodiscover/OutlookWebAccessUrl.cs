/*
 * Reads one OWAUrl element. The comma-separated AuthenticationMethod attribute becomes a list of
 * AuthenticationMethod values, and the element's text becomes Url.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange.Autodiscover
{
	public class OutlookWebAccessUrl
	{
		private string url;
		private IList<AuthenticationMethod> authenticationMethods = new List<AuthenticationMethod>();

		public OutlookWebAccessUrl()
		{
		}

		internal OutlookWebAccessUrl(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// The attribute is read before ReadString, because ReadString moves the reader off the
			// element and away from its attributes.
			string authenticationMethodAttribute = reader.GetAttribute("AuthenticationMethod");

            if (authenticationMethodAttribute != null && authenticationMethodAttribute.Length > 0)
			{
				string[] authenticationMethodAttributes = authenticationMethodAttribute.Split(',');

				for (int i = 0; i < authenticationMethodAttributes.Length; i++)
				{
                    // Entries are trimmed only after this length test. For "Basic, Digest", the
                    // piece " Digest" passes the test and is trimmed to "Digest" before parsing;
                    // pieces of one character or none, such as the empty piece after a trailing
                    // comma, are skipped.
                    if (authenticationMethodAttributes[i] != null && authenticationMethodAttributes[i].Length > 1)
					{
						AuthenticationMethod authenticationMethod = EnumUtil.ParseAuthenticationMethod(authenticationMethodAttributes[i].Trim());
						authenticationMethods.Add(authenticationMethod);
					}
				}
			}

			url = reader.ReadString();

			// Advances until the OWAUrl end tag, or stops on an empty OWAUrl element, so the
			// caller's next Read moves past this element.
			while (true)
			{
				if (reader.LocalName == "OWAUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

		public string Url
		{
			get
			{
				return url;
			}
		}

		public IList<AuthenticationMethod> AuthenticationMethods
		{
			get
			{
				return authenticationMethods;
			}
		}
	}
}
