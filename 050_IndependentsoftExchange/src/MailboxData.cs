namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents mailbox data.
	/// </summary>
	public class MailboxData
	{
		private EmailAddress emailAddress;
		/// <summary>
		/// This stays at the enum default unless a constructor or the setter assigns it.
		/// </summary>
		private MeetingAttendeeType attendeeType;
		private bool excludeConflicts;

		/// <summary>
		/// Constructs a new MailboxData.
		/// </summary>
		public MailboxData()
		{
		}

		/// <summary>
		/// Constructs a new MailboxData.
		/// </summary>
		/// <param name="emailAddress">A mail address of mailbox</param>
		public MailboxData(EmailAddress emailAddress) 
		{
			// The address object is stored as given, so later changes made through the caller's
			// reference show up here.
			this.emailAddress = emailAddress;
		}

		/// <summary>
		/// Constructs a new MailboxData.
		/// </summary>
		/// <param name="emailAddress">A mail address of mailbox</param>
		/// <param name="attendeeType">A type of attendee</param>
		public MailboxData(EmailAddress emailAddress, MeetingAttendeeType attendeeType) 
		{
			this.emailAddress = emailAddress;
			this.attendeeType = attendeeType;
		}

		/// <summary>
		/// Constructs a new MailboxData.
		/// </summary>
		/// <param name="emailAddress">A mailbox mail address</param>
		/// <param name="attendeeType">A type of attendee</param>
		/// <param name="excludeConflicts">True if member coflicts are excluded</param>
		public MailboxData(EmailAddress emailAddress, MeetingAttendeeType attendeeType, bool excludeConflicts) 
		{
			this.emailAddress = emailAddress;
			this.attendeeType = attendeeType;
			this.excludeConflicts = excludeConflicts;
		}
		
		/// <summary>
		/// Constructs a new MailboxData.
		/// </summary>
		/// <param name="emailAddress">A mail address of mailbox</param>
		public MailboxData(string emailAddress) 
		{
			// The string constructors always wrap the text in a new EmailAddress, even when the
			// string is null or empty.
			this.emailAddress = new EmailAddress(emailAddress);
		}

		/// <summary>
		/// Constructs a new MailboxData.
		/// </summary>
		/// <param name="emailAddress">A mail address of mailbox</param>
		/// <param name="attendeeType">A type of attendee</param>
		public MailboxData(string emailAddress, MeetingAttendeeType attendeeType) 
		{
			this.emailAddress = new EmailAddress(emailAddress);
			this.attendeeType = attendeeType;
		}

		/// <summary>
		/// Constructs a new MailboxData.
		/// </summary>
		/// <param name="emailAddress">A mailbox mail address</param>
		/// <param name="attendeeType">A type of attendee</param>
		/// <param name="excludeConflicts">True if member coflicts are excluded</param>
		public MailboxData(string emailAddress, MeetingAttendeeType attendeeType, bool excludeConflicts) 
		{
			this.emailAddress = new EmailAddress(emailAddress);
			this.attendeeType = attendeeType;
			this.excludeConflicts = excludeConflicts;
		}

		/// <summary>
		/// Creates a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object</returns>
		public override string ToString()
		{
			// The XML is built by plain string concatenation, and the element order is Email,
			// AttendeeType, ExcludeConflicts.
			string returnValue = "<t:MailboxData>";
			
			// A null address leaves out the Email element and still writes the rest, so an empty
			// constructor yields a fragment with only AttendeeType.
			if(emailAddress != null)
			{
				returnValue += emailAddress.ToXml("Email");
			}

			// AttendeeType is always written, even when it was never set; in that case the enum's
			// default value goes out.
			returnValue += "<t:AttendeeType>" + EnumUtil.ParseMeetingAttendeeType(attendeeType) + "</t:AttendeeType>";

			// ExcludeConflicts is written only when true, so false and "not given" produce the
			// same XML.
			if(excludeConflicts)
			{
				returnValue += "<t:ExcludeConflicts>true</t:ExcludeConflicts>";
			}
			
			returnValue += "</t:MailboxData>";
			
			return returnValue;
		}

		/// <summary>
		/// A mail address of mailbox
		/// </summary>
		public EmailAddress EmailAddress 
		{
			get{return emailAddress;}
			set{emailAddress = value;}
		}

		/// <summary>
		/// A type of attendee
		/// </summary>
		public MeetingAttendeeType AttendeeType 
		{
			get{return attendeeType;}
			set{attendeeType = value;}
		}

		/// <summary>
		/// True if member conflicts are excluded
		/// </summary>
		public bool ExcludeConflicts 
		{
			get{return excludeConflicts;}
			set{excludeConflicts = value;}
		}
	}
}
