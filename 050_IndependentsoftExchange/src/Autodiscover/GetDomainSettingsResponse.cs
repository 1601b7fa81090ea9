/*
 * Parses a GetDomainSettings Autodiscover response stream in one forward pass. It keeps the
 * top-level error code and message and builds one DomainResponse per DomainResponse element, in
 * document order. Elements are matched by local name in the 2010 Autodiscover namespace, and
 * everything else is read past.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Independentsoft.Exchange.Autodiscover
{
	public class GetDomainSettingsResponse
	{
		private ErrorCode errorCode;
		private string errorMessage;
		private IList<DomainResponse> domainResponses = new List<DomainResponse>();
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

		public IList<DomainResponse> DomainResponses
		{
			get
			{
				return this.domainResponses;
			}
		}
		public GetDomainSettingsResponse()
		{
		}
		internal GetDomainSettingsResponse(Stream stream)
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
					// An empty ErrorCode leaves the field at its enum default. Any later ErrorCode
					// element the loop reaches overwrites an earlier one.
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
						if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "DomainResponses" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							// Starts on the DomainResponses start tag and breaks at once if that
							// element is empty, leaving the list empty. Each DomainResponse reads
							// from the same reader, and the loop stops on </DomainResponses>,
							// after which the outer Read moves on.
							while (true)
							{
								if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "DomainResponse" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
								{
									DomainResponse item = new DomainResponse(xmlTextReader);
									this.domainResponses.Add(item);
								}
								if (xmlTextReader.LocalName == "DomainResponses" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement || xmlTextReader.IsEmptyElement))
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
