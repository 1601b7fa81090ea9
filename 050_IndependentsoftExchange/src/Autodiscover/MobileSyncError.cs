/*
 * Reads the Status, Message and DebugData text of a mobile sync Error element from a shared
 * XmlTextReader into read-only strings, stopping at the Error end tag.
 */
namespace Independentsoft.Exchange.Autodiscover
{
	public class MobileSyncError
	{
		/// <summary>
		/// Each field stays null if its element is absent; a repeated element overwrites the
		/// earlier value.
		/// </summary>
		private string status;
		private string message;
		private string debugData;

		public MobileSyncError()
		{
		}

		/// <summary>
		/// Expects the reader at the Error element and returns with it on the Error end tag.
		/// </summary>
		internal MobileSyncError(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// Read comes first in each pass, so the starting node itself is never tested. Parsing
			// begins at the next node and stops on the Error end tag, or when the reader runs out
			// of nodes.
			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "Status" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					status = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "DebugData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					debugData = reader.ReadString();
				}

				if (reader.LocalName == "Error" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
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

			}
		}

		public string Status
		{
			get
			{
				return status;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
		}

		public string DebugData
		{
			get
			{
				return debugData;
			}
		}
	}
}
