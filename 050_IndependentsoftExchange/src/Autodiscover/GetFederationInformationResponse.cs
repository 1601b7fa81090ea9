/*
 * Parses a GetFederationInformation Autodiscover response stream in one forward pass. It keeps the
 * error code and message, the application URI and the text of each Domain element. Elements are
 * matched by local name in the 2010 Autodiscover namespace, and anything unmatched is read past. A
 * later occurrence of a single-valued element replaces an earlier one.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Independentsoft.Exchange.Autodiscover
{
	public class GetFederationInformationResponse
	{
		private ErrorCode errorCode;
		private string errorMessage;
		private string applicationUri;
		/// <summary>
		/// Holds Domain texts exactly as read and in document order. Duplicates are kept, and an
		/// empty Domain element adds an empty string.
		/// </summary>
		private IList<string> domains = new List<string>();
		public ErrorCode ErrorCode
		{
			get
			{
				return this.errorCode;
			}
		}

		public string ErrorMessage
		{
			get
			{
				return this.errorMessage;
			}
		}

		public string ApplicationUri
		{
			get
			{
				return this.applicationUri;
			}
		}

		public IList<string> Domains
		{
			get
			{
				return this.domains;
			}
		}
		public GetFederationInformationResponse()
		{
		}
		internal GetFederationInformationResponse(Stream stream)
		{
			this.Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader xmlTextReader = new XmlTextReader(stream);
			// With no resolver set, the reader does not fetch external resources, such as DTDs,
			// that the stream refers to.
			xmlTextReader.XmlResolver = null;
			while (xmlTextReader.Read())
			{
				if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "ErrorCode" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					string value = xmlTextReader.ReadString();
					// An empty ErrorCode leaves the field at its enum default instead of calling
					// the parser.
					if (value != null && value.Length > 0)
					{
						this.errorCode = EnumUtil.ParseErrorCode(value);
					}
				}
				else
				{
					if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "ErrorMessage" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
					{
						this.errorMessage = xmlTextReader.ReadString();
					}
					else
					{
						if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "ApplicationUri" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							this.applicationUri = xmlTextReader.ReadString();
						}
						else
						{
							if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "Domains" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
							{
								// Runs from the Domains start tag to its end tag, or breaks at
								// once for an empty <Domains/>. For example,
								// <Domains><Domain>a</Domain><Domain>b</Domain></Domains> adds
								// "a", then "b", since each ReadString leaves the reader on
								// </Domain> and the Read below moves to the next sibling.
								while (true)
								{
									if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "Domain" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
									{
										string item = xmlTextReader.ReadString();
										this.domains.Add(item);
									}
									if (xmlTextReader.LocalName == "Domains" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement || xmlTextReader.IsEmptyElement))
									{
										break;
									}
									xmlTextReader.Read();
								}
							}
						}
					}
				}
			}
		}
	}
}
