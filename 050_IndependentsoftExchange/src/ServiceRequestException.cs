using System;
using System.Net;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The server refused a request: a SOAP fault (HTTP 500) or a single error response message. It keeps
	/// the server's response code, its message and the request that was sent.
	/// </summary>
	public class ServiceRequestException : Exception
	{
		private string responseCode;
		private string xmlMessage;
		private string request;
		private ServerVersionInfo serverVersionInfo;

		/// <summary>
		/// Reads the SOAP fault: faultstring is the message; the detail's ResponseCode, Message and MessageXml
		/// and the header's ServerVersionInfo are taken when present.
		/// </summary>
		internal ServiceRequestException(XmlTextReader reader, string request, WebException innerException)
			: this(ReadFault(reader), request, innerException)
		{
		}

		public ServiceRequestException(string responseCode, string message, string xmlMessage, string request, ServerVersionInfo serverVersionInfo)
			: base(message)
		{
			this.responseCode = responseCode;
			this.xmlMessage = xmlMessage;
			this.request = request;
			this.serverVersionInfo = serverVersionInfo;
		}

		private ServiceRequestException(object[] fault, string request, WebException innerException)
			: base((string)fault[1], innerException)
		{
			this.responseCode = (string)fault[0];
			this.xmlMessage = (string)fault[2];
			this.serverVersionInfo = (ServerVersionInfo)fault[3];
			this.request = request;
		}

		/// <summary>
		/// Gives { response code, message, message XML, server version }.
		/// </summary>
		private static object[] ReadFault(XmlTextReader reader)
		{
			object[] fault = new object[4];

			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					continue;
				}

				if (reader.LocalName == "faultstring" && fault[1] == null)
				{
					fault[1] = reader.ReadString();
				}
				else if (reader.LocalName == "Message")
				{
					fault[1] = reader.ReadString();
				}
				else if (reader.LocalName == "ResponseCode")
				{
					fault[0] = reader.ReadString();
				}
				else if (reader.LocalName == "MessageXml")
				{
					fault[2] = reader.ReadInnerXml();
				}
				else if (reader.LocalName == "ServerVersionInfo")
				{
					fault[3] = new ServerVersionInfo(reader);
				}
			}

			return fault;
		}

		/// <summary>
		/// The server's response code text, e.g. ErrorItemNotFound.
		/// </summary>
		public string ResponseCode
		{
			get { return responseCode; }
		}

		public string XmlMessage
		{
			get { return xmlMessage; }
		}

		/// <summary>
		/// The request's XML as it was sent.
		/// </summary>
		public string Request
		{
			get { return request; }
		}

		public ServerVersionInfo ServerVersionInfo
		{
			get { return serverVersionInfo; }
		}
	}
}
