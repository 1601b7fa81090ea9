using System.Collections;
using System.Collections.Generic;
using System.Net.Security;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an Exchange class that is the base class for all meeting response item classes.
	/// </summary>
	public abstract class MeetingRegistrationResponse : ResponseItem
	{
		/// <summary>
		/// The collections are created here and exposed without setters, so they are never null and
		/// callers fill them through the getters.
		/// </summary>
		internal IList<InternetMessageHeader> internetMessageHeaders = new List<InternetMessageHeader>();
		internal IList<Mailbox> toRecipients = new List<Mailbox>();
		internal IList<Mailbox> ccRecipients = new List<Mailbox>();
		internal IList<Mailbox> bccRecipients = new List<Mailbox>();
		/// <summary>
		/// Null reference fields are left out of the create XML rather than written as empty
		/// elements.
		/// </summary>
		internal Mailbox sender;
		/// <summary>
		/// Only a true value is written when creating, so false and absent read back the same.
		/// </summary>
		internal bool isReadReceiptRequested;
		internal bool isDeliveryReceiptRequested;
		internal Mailbox from;
		internal Mailbox receivedBy;
		internal Mailbox receivedRepresenting;

		/// <summary>
		/// Returns zero or more InternetMessageHeader objects. 
		/// </summary>
		public IList<InternetMessageHeader> InternetMessageHeaders
		{
			get { return internetMessageHeaders; }
		}

		/// <summary>
		/// Returns a sender of the message.
		/// </summary>
		public Mailbox Sender
		{
			get { return sender; }
			set { sender = value; }
		}

		/// <summary>
		/// Returns zero or more email addresses of the To recipients.
		/// </summary>
		public IList<Mailbox> ToRecipients
		{
			get { return toRecipients; } 
		}

		/// <summary>
		/// Returns zero or more email addresses of the Cc recipients.
		/// </summary>
		public IList<Mailbox> CcRecipients
		{
			get { return ccRecipients; } 
		}

		/// <summary>
		/// Returns zero or more email addresses of the Bcc recipients.
		/// </summary>
		public IList<Mailbox> BccRecipients
		{
			get { return bccRecipients; } 
		}

		/// <summary>
		/// Returns a read receipt request for this message.
		/// </summary>
		public bool IsReadReceiptRequested
		{	
			get{return isReadReceiptRequested;}
			set{isReadReceiptRequested = value;}
		}

		/// <summary>
		/// Returns a delivery receipt request for this message. 
		/// </summary>
		public bool IsDeliveryReceiptRequested
		{	
			get{return isDeliveryReceiptRequested;}
			set{isDeliveryReceiptRequested = value;}
		}

		/// <summary>
		/// Returns the address the message is from.
		/// </summary>
		public Mailbox From
		{
			get { return from; }
			set { from = value; }
		}

		/// <summary>
		/// Returns the receipent of the message.
		/// </summary>
		public Mailbox ReceivedBy
		{
			// No setter, so this is only filled from a server response and is never sent on
			// create.
			get { return receivedBy; } 
		}

		/// <summary>
		/// Specifies the delegator of the recipient of the message. The recipient
		/// is the person represented by the value of the ReceivedBy property.
		/// </summary>
		public Mailbox ReceivedRepresenting
		{
			// Read-only like ReceivedBy, and likewise never written on create.
			get { return receivedRepresenting; }
		}
	}
}
