using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The result for one delegate user of a delegate request (m:DelegateUserResponseMessageType): its
	/// response class, code and message.
	/// </summary>
	public class DelegateUserResponse : Response
	{
		internal DelegateUserResponse(XmlTextReader reader)
			: base(reader, "DelegateUserResponseMessageType")
		{
		}
	}
}
