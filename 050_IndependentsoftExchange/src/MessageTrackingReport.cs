/*
 * Holds one message tracking report parsed from an XML response: sender, purported sender,
 * subject, submit time, original recipients and per-recipient tracking events. Parse reads forward
 * from the reader's current node. It hands Sender, PurportedSender and each recipient Address to
 * the Mailbox constructor along with the element name, and each RecipientTrackingEvent to that
 * type's constructor. Both lists start empty and their properties return them directly, so callers
 * share and can change them.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class MessageTrackingReport
	{
		private Mailbox sender;
		private Mailbox purportedSender;
		private IList<Mailbox> originalRecipients = new List<Mailbox>();
		private IList<RecipientTrackingEvent> recipientTrackingEvents = new List<RecipientTrackingEvent>();
		private string subject;
		private DateTime submittedTime;

		internal MessageTrackingReport()
		{		
		}

		internal MessageTrackingReport(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Child elements are matched in the types namespace, but the loop stops only on a
		/// MessageTrackingReport node in the messages namespace. A node with the same name in the
		/// types namespace does not end it.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{										
			while(true)
			{	
				if(reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Sender and PurportedSender each keep only the last matching element seen.
					sender = new Mailbox(reader, "Sender");
				}
				else if(reader.IsStartElement() && reader.LocalName == "PurportedSender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					purportedSender = new Mailbox(reader, "PurportedSender");
				}
				else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					subject = reader.ReadString();
				}									
				else if(reader.IsStartElement() && reader.LocalName == "SubmittedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// An empty SubmittedTime element still goes to Util.ParseDateTime. A missing
					// one leaves DateTime.MinValue.
					string dateTimeString = reader.ReadString();
					submittedTime = Util.ParseDateTime(dateTimeString);
				}			
				else if(reader.IsStartElement() && reader.LocalName == "OriginalRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Collects every Address child in order. The loop leaves on the
					// OriginalRecipients end tag or on an empty OriginalRecipients element, so a
					// report with no recipients has an empty list, not null.
					while(true)
					{				
						if(reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox mailbox = new Mailbox(reader, "Address");
							originalRecipients.Add(mailbox);
						}
												
						if(reader.LocalName == "OriginalRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;						
						}						
												
						reader.Read();
					}				
				}			
				else if(reader.IsStartElement() && reader.LocalName == "RecipientTrackingEvents" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Tracking events follow the same pattern: one RecipientTrackingEvent per
					// child element, in document order.
					while(true)
					{				
						if(reader.IsStartElement() && reader.LocalName == "RecipientTrackingEvent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							RecipientTrackingEvent recipientTrackingEvent = new RecipientTrackingEvent(reader);
							recipientTrackingEvents.Add(recipientTrackingEvent);
						}
												
						if(reader.LocalName == "RecipientTrackingEvents" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;						
						}						
												
						reader.Read();
					}				
				}
				

				if(reader.LocalName == "MessageTrackingReport" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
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

		public Mailbox Sender
		{
			get
			{
				return sender; 
			}		
		}

		public Mailbox PurportedSender
		{
			get
			{
				return purportedSender; 
			}		
		}

		public string Subject
		{
			get
			{			
				return subject;
			}		
		}

		public DateTime SubmittedTime
		{
			get
			{
				return submittedTime;
			}		
		}

		public IList<Mailbox> OriginalRecipients
		{
			get
			{
				return originalRecipients; 
			}		
		}

		public IList<RecipientTrackingEvent> RecipientTrackingEvents
		{
			get
			{
				return recipientTrackingEvents;
			}		
		}
	}
}
