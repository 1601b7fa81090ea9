using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The availability of one mailbox in an availability reply: its response message, calendar events and working hours.
	/// </summary>
	public class FreeBusyResponse
	{
		private ResponseClass responseClass;
		private ResponseCode responseCode;
		private string message;
		private string mergedFreeBusy;
		private WorkingHours workingHours;
		private IList<CalendarEvent> calendarEvents = new List<CalendarEvent>();

		internal FreeBusyResponse(XmlTextReader reader)
		{
			while (!(reader.LocalName == "FreeBusyResponse" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)))
			{
				reader.Read();

				if (reader.IsStartElement() && reader.LocalName == "ResponseMessage")
				{
					string responseClassText = reader.GetAttribute("ResponseClass");

					if (responseClassText != null && responseClassText.Length > 0)
					{
						responseClass = EnumUtil.ParseResponseClass(responseClassText);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode")
				{
					responseCode = EnumUtil.ParseResponseCode(reader.ReadString());
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageText")
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MergedFreeBusy")
				{
					mergedFreeBusy = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "CalendarEvent")
				{
					calendarEvents.Add(new CalendarEvent(reader));
				}
				else if (reader.IsStartElement() && reader.LocalName == "WorkingHours")
				{
					workingHours = new WorkingHours(reader);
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

		public string MergedFreeBusy
		{
			get { return mergedFreeBusy; }
		}

		public WorkingHours WorkingHours
		{
			get { return workingHours; }
		}

		public IList<CalendarEvent> CalendarEvents
		{
			get { return calendarEvents; }
		}
	}
}
