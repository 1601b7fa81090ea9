/*
 * Reads Hostname, Port and EncryptionMethod from a ProtocolConnection element in the 2010
 * Autodiscover namespace on a shared XmlTextReader. It tests the current node before each Read and
 * stops on the ProtocolConnection end tag, or at once on an empty element.
 */
using System.Xml;

namespace Independentsoft.Exchange.Autodiscover
{
	public class ProtocolConnection
	{
		private string hostname;
		/// <summary>
		/// Stays 0 when Port is missing or empty.
		/// </summary>
		private int port;
		private string encryptionMethod;

		public ProtocolConnection()
		{
		}

		internal ProtocolConnection(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Hostname" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					hostname = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Port" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					string val = reader.ReadString();
                    if (val != null && val.Length > 0)
					{
						// Non-numeric text such as "abc" throws FormatException, and a value above
						// Int32.MaxValue throws OverflowException; both escape the constructor.
						port = int.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "EncryptionMethod" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					encryptionMethod = reader.ReadString();
				}

				if (reader.LocalName == "ProtocolConnection" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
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

		public string Hostname
		{
			get
			{
				return hostname;
			}
		}

		public int Port
		{
			get
			{
				return port;
			}
		}

		public string EncryptionMethod
		{
			get
			{
				return encryptionMethod;
			}
		}
	}
}
