/*
 * Represents one suggested meeting slot read from an XML response: its position, location,
 * subject, times and attendees. The internal constructor hands an XmlTextReader to Parse. Parse
 * walks forward node by node, fills fields from child elements in the types namespace, and stops
 * on the closing MeetingSuggestion tag, leaving the reader there. The properties are read-only, so
 * an object built with the public constructor keeps its defaults.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class MeetingSuggestion
	{
		/// <summary>
		/// Position.Other remains when the Position element is missing or empty.
		/// </summary>
		private Position position = Position.Other;
		private string location;
		private string meeting;
		private string subject;
		private DateTime startTime;
		private DateTime endTime;
		private IList<EmailUser> attendees = new List<EmailUser>();

		public MeetingSuggestion()
		{		
		}

		internal MeetingSuggestion(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{						
			// Each pass tests the current node, then checks for the end of MeetingSuggestion, then
			// advances one node, so elements that match no branch are skipped.
			while(true)
			{				
				if(reader.IsStartElement() && reader.LocalName == "Position" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						position = EnumUtil.ParsePosition(item);
					}									
				}
				else if(reader.IsStartElement() && reader.LocalName == "Location" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					location = reader.ReadString();				
				}	
				else if(reader.IsStartElement() && reader.LocalName == "MeetingString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					meeting = reader.ReadString();				
				}		
				else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					subject = reader.ReadString();				
				}	
				else if(reader.IsStartElement() && reader.LocalName == "StartTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string dateTimeString = reader.ReadString();
					startTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "EndTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string dateTimeString = reader.ReadString();
					endTime = Util.ParseDateTime(dateTimeString);
				}		
				else if(reader.IsStartElement() && reader.LocalName == "Attendees" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Attendee loop: each EmailUser start element goes to the EmailUser
					// constructor and is appended in document order. The loop ends on the
					// Attendees end tag, or at once when Attendees is an empty element, which adds
					// no attendees.
					while(true)
					{				
						if(reader.IsStartElement() && reader.LocalName == "EmailUser" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							EmailUser emailUser = new EmailUser(reader);
							attendees.Add(emailUser);
						}

						
						if(reader.LocalName == "Attendees" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;						
						}						
												
						reader.Read();
					}				
				}							

				// The end tag stops parsing. When the reader starts on an empty MeetingSuggestion
				// element, Parse returns at once and every field keeps its default.
				if(reader.LocalName == "MeetingSuggestion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
		/// Uses the subject first, then the meeting string, and falls back to Object.ToString, the
		/// type name, when both are null.
		/// </summary>
		public override string ToString()
		{		
			if (subject != null)
			{
				return subject;
			}
			else if (meeting != null)
			{
				return meeting;
			}

			return base.ToString ();
		}

		public Position Position
		{
			get
			{
				return position;
			}		
		}

		public string Location
		{
			get
			{			
				return location; 
			}		
		}

		public string Meeting
		{
			get
			{			
				return meeting; 
			}		
		}

		public string Subject
		{
			get
			{
				return subject;
			}		
		}

		public DateTime StartTime
		{
			get
			{			
				return startTime;
			}		
		}

		public DateTime EndTime
		{
			get
			{			
				return endTime;
			}		
		}

		public IList<EmailUser> Attendees
		{
			get
			{			
				return attendees;
			}		
		}
	}
}
