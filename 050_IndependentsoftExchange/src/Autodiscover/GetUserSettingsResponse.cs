/*
 * Parses a GetUserSettings Autodiscover response stream in one forward pass. It keeps the
 * top-level error code and message and builds one UserResponse per UserResponse element, in
 * document order. Elements are matched by local name in the 2010 Autodiscover namespace, and
 * everything else is read past.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Independentsoft.Exchange.Autodiscover
{
	public class GetUserSettingsResponse
	{
		private ErrorCode errorCode;
		private string errorMessage;
		private IList<UserResponse> userResponses = new List<UserResponse>();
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

		public IList<UserResponse> UserResponses
		{
			get
			{
				return this.userResponses;
			}
		}
		public GetUserSettingsResponse()
		{
		}
		internal GetUserSettingsResponse(Stream stream)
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
						if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "UserResponses" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							// Starts on the UserResponses start tag and breaks at once for an
							// empty element, leaving the list empty. Each UserResponse reads from
							// the shared reader, and the loop ends on </UserResponses>, after
							// which the outer Read continues.
							while (true)
							{
								if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "UserResponse" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
								{
									UserResponse item = new UserResponse(xmlTextReader);
									this.userResponses.Add(item);
								}
								if (xmlTextReader.LocalName == "UserResponses" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement || xmlTextReader.IsEmptyElement))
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
