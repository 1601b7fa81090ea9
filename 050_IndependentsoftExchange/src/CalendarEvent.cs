/*
 * Reads one CalendarEvent element in the Exchange types namespace into read-only fields: start and
 * end times, busy status, and an optional CalendarEventDetails block with id, subject, location
 * and five flags. The internal constructor passes a shared XmlTextReader, positioned on the
 * CalendarEvent start tag, to Parse. Parse steps forward node by node, converts each known child's
 * text and skips anything else. Fields whose elements are absent keep their defaults:
 * DateTime.MinValue for the times, LegacyFreeBusy.None for the status and false for the flags.
 */
using System;
using System.Xml;
using System.Xml.Schema;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Indicates time information about calendar appointments.
	/// </summary>
	public class CalendarEvent
	{
		private DateTime  startTime;
		private DateTime  endTime;
		private string    id;
		private string    subject;
		private string    location;
		private bool      isMeeting;
        private bool      isRecurring;
        private bool      isException;
        private bool      reminderIsSet;
        private bool      isPrivate;
		
		private LegacyFreeBusy legacyFreeBusyStatus = LegacyFreeBusy.None;
		
		/// <summary>
		/// Creates a new CalendarEvent object.
		/// </summary>
		public CalendarEvent()
		{
			
		}
		
		internal CalendarEvent(XmlTextReader reader)
		{
			Parse(reader);
		}
		
		/// <summary>
		/// Each turn either reads a recognised child with ReadString or runs the details loop, then
		/// checks for the CalendarEvent end tag before stepping one node.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			bool end = false;

			while(!end)
			{
				if(reader.IsStartElement() && reader.LocalName == "StartTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string tmp = reader.ReadString();
					// Unlike BusyType and the flags, the time text goes to Util.ParseDateTime
					// without an emptiness check.
					startTime  = Util.ParseDateTime(tmp);
				}
				else if(reader.IsStartElement() && reader.LocalName == "EndTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string tmp = reader.ReadString();
					endTime    = Util.ParseDateTime(tmp);
				}
				else if(reader.IsStartElement() && reader.LocalName == "BusyType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string tmp = reader.ReadString();
					
					// An empty BusyType keeps LegacyFreeBusy.None instead of passing blank text to
					// EnumUtil.ParseLegacyFreeBusy.
					if(tmp != null && tmp.Length > 0)
					{
						this.legacyFreeBusyStatus = EnumUtil.ParseLegacyFreeBusy(tmp);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "CalendarEventDetails" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The details block is parsed inline over the same reader. The loop stops on
					// the CalendarEventDetails end tag, or at once on an empty element, without
					// reading past it, so the outer CalendarEvent check fails and the outer Read
					// steps beyond it.
					bool endCalendarEventDetails = false;
					
					while(!endCalendarEventDetails)
					{
						// Detail children are matched only inside this loop; an ID or Subject
						// element directly under CalendarEvent is skipped.
						if(reader.IsStartElement() && reader.LocalName == "ID" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							id = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							subject = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "Location" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							location = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "IsMeeting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string tmp = reader.ReadString();
							
							if(tmp != null && tmp.Length > 0)
							{
								// bool.Parse accepts only True or False, in any letter case and
								// with surrounding white space; other text, such as 1, throws
								// FormatException out of the constructor. An empty element leaves
								// the flag false.
								this.isMeeting = bool.Parse(tmp);
							}
						}
                        else if (reader.IsStartElement() && reader.LocalName == "IsRecurring" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string tmp = reader.ReadString();

                            if (tmp != null && tmp.Length > 0)
                            {
                                this.isRecurring = bool.Parse(tmp);
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "IsException" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string tmp = reader.ReadString();

                            if (tmp != null && tmp.Length > 0)
                            {
                                this.isException = bool.Parse(tmp);
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "IsReminderSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string tmp = reader.ReadString();

                            if (tmp != null && tmp.Length > 0)
                            {
                                // The XML element IsReminderSet fills the field and property named
                                // ReminderIsSet.
                                this.reminderIsSet = bool.Parse(tmp);
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "IsPrivate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string tmp = reader.ReadString();

                            if (tmp != null && tmp.Length > 0)
                            {
                                this.isPrivate = bool.Parse(tmp);
                            }
                        }

						if(reader.LocalName == "CalendarEventDetails" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							endCalendarEventDetails = true;
						}
						else
						{
							reader.Read();
						}
					}
				}

				if(reader.LocalName == "CalendarEvent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// A closing tag only sets end, without returning as the Autodiscover parsers
					// do, so the Read below still runs and the reader finishes one node past the
					// closing CalendarEvent tag.
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						end = true;
					}
					else if(reader.IsEmptyElement)
					{
						// A self-closing CalendarEvent element has no children, so parsing returns
						// here and leaves the reader on that element.
						end = true;
						return;
					}
				}
				// Steps past the current node, including end tags left by the details loop and, on
				// a closing CalendarEvent tag, that tag itself.
				reader.Read();				
			}			
		}

		/// <summary>
		/// Gets the start time of the appointment.
		/// </summary>
		public DateTime StartTime 
		{
			get{return startTime;}
		}
		
		/// <summary>
		///  Gets the end time of the appointment.
		/// </summary>
		public DateTime EndTime 
		{
			get{return endTime;}
		}
		
		/// <summary>
		/// Gets the telephony free/busy status of a single appointment.
		/// </summary>
		public LegacyFreeBusy LegacyFreeBusyStatus 
		{
			get{return legacyFreeBusyStatus;}
		}

        /// <summary>
        /// Gets a unique identifier of an appointment.
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        /// <summary>
        /// Gets summary information about an appointment. 
        /// </summary>
        public string Subject
        {
            get { return subject; }
        }

        /// <summary>
        /// Gets the location of an appointment.
        /// </summary>
        public string Location
        {
            get { return location; }
        }

        /// <summary>
        ///  Gets whether the appointment is to a meeting.
        /// </summary>
        public bool IsMeeting
        {
            get { return isMeeting; }
        }

        /// <summary>
        ///  Gets whether the appointment is to a recurring appointment.
        /// </summary>
        public bool IsRecurring
        {
            get { return isRecurring; }
        }

        /// <summary>
        ///  Gets whether the appointment is an exception to a recurring series.
        /// </summary>
        public bool IsException
        {
            get { return isException; }
        }

        /// <summary>
        ///  Gets whether a reminder is set for the appointment.
        /// </summary>
        public bool ReminderIsSet
        {
            get { return reminderIsSet; }
        }

        /// <summary>
        ///  Gets whether the appointment is set as private.
        /// </summary>
        public bool IsPrivate
        {
            get { return isPrivate; }
        }
    }
}
