/*
 * Captures the server version that Exchange Web Services reports in a ServerVersionInfo element,
 * as four numeric parts and the raw Version string. The reader constructor takes these from the
 * current element's attributes and then moves the reader to that element's end. Callers can only
 * read the values, since the properties have getters only.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ServerVersionInfo
	{
		private int majorVersion = 0;
		private int minorVersion = 0;
		private int majorBuildNumber = 0;
		private int minorBuildNumber = 0;
		private string version = null;

		internal ServerVersionInfo()
		{
		}

		internal ServerVersionInfo(int majorVersion, int minorVersion, int majorBuildNumber, int minorBuildNumber, string version)
		{
			this.majorVersion	   = majorVersion;
			this.minorVersion	   = minorVersion;
			this.majorBuildNumber  = majorBuildNumber;
			this.minorBuildNumber  = minorBuildNumber;
			this.version		   = version;
		}
		
		internal ServerVersionInfo(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Attributes are read first, while the reader still sits on the start element; once
			// the loop advances, GetAttribute would refer to another node. Version stays null when
			// the attribute is absent.
			version = reader.GetAttribute("Version");
			string majorVersionValue = reader.GetAttribute("MajorVersion");
			string minorVersionValue = reader.GetAttribute("MinorVersion");
			string majorBuildNumberValue = reader.GetAttribute("MajorBuildNumber");
			string minorBuildNumberValue = reader.GetAttribute("MinorBuildNumber");

			// A missing or empty attribute leaves its part at 0, and a non-integer value makes
			// int.Parse throw FormatException. For example, MajorVersion="15" with MinorVersion=""
			// gives 15 and 0.
			if(majorVersionValue != null && majorVersionValue.Length > 0)
			{
				majorVersion = int.Parse(majorVersionValue);
			}

			if(minorVersionValue != null && minorVersionValue.Length > 0)
			{
				minorVersion = int.Parse(minorVersionValue);
			}

			if(majorBuildNumberValue != null && majorBuildNumberValue.Length > 0)
			{
				majorBuildNumber = int.Parse(majorBuildNumberValue);
			}

			if(minorBuildNumberValue != null && minorBuildNumberValue.Length > 0)
			{
				minorBuildNumber = int.Parse(minorBuildNumberValue);
			}

			// Skips any content up to the ServerVersionInfo end tag. For a self-closing element
			// the first pass returns at once, because there is no end tag to wait for.
			while(true)
			{
				if(reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}					
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Returns the server major version.
		/// </summary>
		public int MajorVersion
		{
			get{return majorVersion;}
		}

		/// <summary>
		/// Returns the server minor version.
		/// </summary>
		public int MinorVersion
		{
			get{return minorVersion;}
		}

		/// <summary>
		/// Returns the server's major build number.
		/// </summary>
		public int MajorBuildNumber
		{
			get{return majorBuildNumber;}
		}

		/// <summary>
		/// Returns the server's minor build number.
		/// </summary>
		public int MinorBuildNumber
		{
			get{return minorBuildNumber;}
		}

		/// <summary>
		/// Returns the server version as string.
		/// </summary>
		public string Version
		{
			get{return version;}
		}
	}
}
