/*
 * Holds one entry of a message tracking search read from an XML response: subject, sender,
 * purported sender, recipients, submit time, report id and previous hop server. Parse advances the
 * reader node by node and fills fields from elements in the types namespace. It passes mailboxes
 * to the Mailbox constructor and stops on the closing MessageTrackingSearchResult tag.
 * MessageTrackingReportId is kept as a plain string exactly as read.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class MessageTrackingSearchResult
	{
		private string subject;
		private Mailbox sender;
		private Mailbox purportedSender;
		private IList<Mailbox> recipients = new List<Mailbox>();
		private DateTime submittedTime;
		private string messageTrackingReportId;
		private string previousHopServer;

		internal MessageTrackingSearchResult()
		{		
		}

		internal MessageTrackingSearchResult(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{										
			// Fields whose element never appears keep their defaults: null for strings and
			// mailboxes, an empty recipients list, and DateTime.MinValue for SubmittedTime.
			while(true)
			{	
				if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					subject = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					sender = new Mailbox(reader, "Sender");
				}
				else if(reader.IsStartElement() && reader.LocalName == "PurportedSender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					purportedSender = new Mailbox(reader, "PurportedSender");
				}
				else if(reader.IsStartElement() && reader.LocalName == "Recipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Runs until the Recipients end tag or an empty Recipients element. Each
					// Mailbox child becomes one entry, so two identical addresses give two
					// entries.
					while(true)
					{				
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox mailbox = new Mailbox(reader, "Mailbox");
							recipients.Add(mailbox);
						}
												
						if(reader.LocalName == "Recipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;						
						}						
												
						reader.Read();
					}				
				}	
				else if(reader.IsStartElement() && reader.LocalName == "SubmittedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string dateTimeString = reader.ReadString();
					submittedTime = Util.ParseDateTime(dateTimeString);
				}			
				else if(reader.IsStartElement() && reader.LocalName == "MessageTrackingReportId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					messageTrackingReportId = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "PreviousHopServer" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					previousHopServer = reader.ReadString();
				}				

				// This end test uses the types namespace, the same one as the child elements.
				if(reader.LocalName == "MessageTrackingSearchResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
				
				// Advancing after every check also steps past the end tag where ReadString leaves
				// the reader, so the loop moves on to the next node.
				reader.Read();
			}
		}

		public string Subject
		{
			get
			{			
				return subject;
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

		public IList<Mailbox> Recipients
		{
			get
			{
				return recipients; 
			}		
		}

		public DateTime SubmittedTime
		{
			get
			{
				return submittedTime;
			}		
		}

		public string MessageTrackingReportId
		{
			get
			{
				return messageTrackingReportId;
			}		
		}

		public string PreviousHopServer
		{
			get
			{
				return previousHopServer;
			}		
		}
	}
}
