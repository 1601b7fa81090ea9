using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The result for one delegate user of a delegate request (m:DelegateUserResponseMessageType).
	/// </summary>
	public class DelegateUserResponse
	{
		private ResponseClass responseClass;
		private ResponseCode responseCode;
		private string message;
		private string userSmtpAddress;

		internal DelegateUserResponse(XmlTextReader reader)
		{
			string responseClassText = reader.GetAttribute("ResponseClass");

			if (responseClassText != null && responseClassText.Length > 0)
			{
				responseClass = EnumUtil.ParseResponseClass(responseClassText);
			}

			while (!(reader.LocalName == "DelegateUserResponseMessageType" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)))
			{
				reader.Read();

				if (reader.IsStartElement() && reader.LocalName == "ResponseCode")
				{
					responseCode = EnumUtil.ParseResponseCode(reader.ReadString());
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageText")
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "PrimarySmtpAddress")
				{
					userSmtpAddress = reader.ReadString();
				}
			}
		}

		public ResponseClass ResponseClass
		{
			get { return responseClass; }
		}

		public ResponseCode ResponseCode
		{
			get { return responseCode; }
		}

		public string Message
		{
			get { return message; }
		}

		public string UserSmtpAddress
		{
			get { return userSmtpAddress; }
		}
	}
}
