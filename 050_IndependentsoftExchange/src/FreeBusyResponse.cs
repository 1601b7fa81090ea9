using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The availability of one mailbox in an availability reply: its response message (class, code, text).
	/// </summary>
	public class FreeBusyResponse : Response
	{
		internal FreeBusyResponse(XmlTextReader reader)
			: base(reader, "FreeBusyResponse")
		{
		}
	}
}
