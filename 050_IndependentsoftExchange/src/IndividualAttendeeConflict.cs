/*
 * Reads the busy type of one attendee conflict from a forward-only XML reader, stopping at the end
 * of the IndividualAttendeeConflictData element.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class IndividualAttendeeConflict : AttendeeConflict
	{
		private LegacyFreeBusy busyType = LegacyFreeBusy.None;

		public IndividualAttendeeConflict()
		{
		}

		internal IndividualAttendeeConflict(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Loops node by node until the closing IndividualAttendeeConflictData tag, or exits at
		/// once if that element is empty, and leaves the reader on that node. A missing or empty
		/// BusyType keeps the None default.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "BusyType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						busyType = EnumUtil.ParseLegacyFreeBusy(val);
					}
				}

				if (reader.LocalName == "IndividualAttendeeConflictData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}

		public LegacyFreeBusy BusyType
		{
			get { return busyType; }
		}
	}
}
