using System;
using System.Collections.Generic;

using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Read-only view of one mailbox search preview item, filled only by the internal reader
	/// constructor; the public constructor leaves every field at its default.
	/// </summary>
	public class PreviewItem
	{

		private ItemId itemId;
		/// <summary>
		/// The identifier for the mailbox item being previewed.
		/// </summary>
		public ItemId ItemId
		{
			get{return itemId;}
		}


        private PreviewItemMailbox mailbox;
        /// <summary>
        /// The mailbox that contains the mailbox item being previewed.
        /// </summary>
        public PreviewItemMailbox Mailbox
        {
            get { return mailbox; }
        }




        private ItemId parentItemId;
		/// <summary> 
		/// The identifier for the parent mailbox item, if any.
		/// </summary>
		public ItemId ParentItemId
		{
			get{return parentItemId;}
		}


		private string itemClass;
		/// <summary>
		/// The item class.
		/// </summary>
		public string ItemClass
		{
			get{return itemClass;}
		}


		private string uniqueHash;
		/// <summary>
		/// The item digest.
		/// </summary>
		public string UniqueHash
		{
			get{return uniqueHash;}
		}


		private string sortValue;
		/// <summary>
		/// The sort value of the item.
		/// </summary>
		public string SortValue
		{
			get{return sortValue;}
		}


		private string owaLink;
		/// <summary>
		/// A link to view the item.
		/// </summary>
		public string OwaLink
		{
			get{return owaLink;}
		}


		private string sender;
		/// <summary>
		/// Gets the from address.
		/// </summary> 
		public string Sender
		{
			get{return sender;}
		}


		private IList<string> toRecipients = new List<string>();
		/// <summary>
		/// Gets the collection of email addresses in the To recipient collection.
		/// </summary>
		public IList<string> ToRecipients
		{
			get{return toRecipients;}
		}


		private IList<string> ccRecipients = new List<string>();
		/// <summary>
		/// Gets the collection of email addresses in the CC recipient collection.
		/// </summary>
		public IList<string> CcRecipients
		{
			get{return ccRecipients;}
		}


		private IList<string> bccRecipients = new List<string>();
		/// <summary>
		/// Gets the collection of email addresses BCC recipient collection.
		/// </summary>
		public IList<string> BccRecipients
		{
			get{return bccRecipients;}
		}


		private DateTime createdTime;
		/// <summary>
		/// The date and time that the item was created.
		/// </summary>
		public DateTime CreatedTime
		{
			get{return createdTime;}
		}


		private DateTime receivedTime;
		/// <summary>
		/// The date and time that the item was received.
		/// </summary>
		public DateTime ReceivedTime
		{
			get{return receivedTime;}
		}


		private DateTime sentTime;
		/// <summary>
		/// Gets the Transmission time of the message.
		/// </summary>
		public DateTime SentTime
		{
			get{return sentTime;}
		}


		private string subject;
		/// <summary>
		/// The item subject.
		/// </summary>
		public string Subject
		{
			get{return subject;}
		}


		private int size;
		/// <summary>
		/// The item size.
		/// </summary>
		public int Size
		{
			get{return size;}
		}


		private string preview;
		/// <summary>
		/// Gets the preview text. This text is similar to the text that is shown when you hover your mouse cursor over a message in Outlook Web Access to view the message preview.
		/// </summary>
		public string Preview
		{
			get{return preview;}
		}


		private Importance importance = Importance.None;
		/// <summary>
		/// Gets the importance of an email message.
		/// </summary>
		public Importance Importance
		{
			get{return importance;}
		}


		private bool isRead;
		/// <summary>
		/// Indicate whether the item has been read or not.
		/// </summary>
		public bool IsRead
		{
			get{return isRead;}
		}


		private bool hasAttachment;
		/// <summary>
		/// Gets a value which indicates whether the object has attachments.
		/// </summary>
		public bool HasAttachment
		{
			get{return hasAttachment;}
		}


		private ExtendedPropertyList extendedProperties = new ExtendedPropertyList();
		public ExtendedPropertyList ExtendedProperties
		{
			get{return extendedProperties;}
		}


		public PreviewItem()
		{
		}


		/// <summary>
		/// The reader must be positioned on the SearchPreviewItem element; on return it rests on
		/// that element's end tag, or on the element itself if it was empty.
		/// </summary>
		internal PreviewItem(XmlTextReader reader)
		{
			Parse(reader);
		}


		private void Parse(XmlTextReader reader)
		{
			// Walks nodes one by one, matching known child elements by name in the types
			// namespace; unknown elements are skipped, not rejected.
			while (true)
			{
				if(reader.IsStartElement("Id","http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
                    itemId = new ItemId(reader, "Id");
				}	
				else if(reader.IsStartElement("Mailbox","http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
				    mailbox = new PreviewItemMailbox(reader);
				}
				else if(reader.IsStartElement("ParentId","http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					parentItemId = new ItemId(reader, "ParentId");
				}
				else if(reader.IsStartElement("ItemClass", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					itemClass = reader.ReadString();
				}
				else if(reader.IsStartElement("UniqueHash", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					uniqueHash = reader.ReadString();
				}
				else if(reader.IsStartElement("SortValue", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					sortValue = reader.ReadString();
				}
				else if(reader.IsStartElement("OwaLink", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					owaLink = reader.ReadString();
				}
				else if(reader.IsStartElement("Sender", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					sender = reader.ReadString();
				}
				else if(reader.IsStartElement("ToRecipients", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					// Collects every SmtpAddress until the ToRecipients end tag; an empty
					// ToRecipients element stops at once and leaves the list as it was.
					while(true)
					{
						if(reader.IsStartElement("SmtpAddress","http://schemas.microsoft.com/exchange/services/2006/types"))
						{
							string smtpAddress = reader.ReadString();										
							toRecipients.Add(smtpAddress);						
						}	

						// This check runs after ReadString, which may have left the reader on the
						// closing tag, so the test must come before the next Read.
						if(reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}	
				else if(reader.IsStartElement("CcRecipients", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					while(true)
					{
						if(reader.IsStartElement("SmtpAddress","http://schemas.microsoft.com/exchange/services/2006/types"))
						{
							string smtpAddress = reader.ReadString();										
							ccRecipients.Add(smtpAddress);						
						}	

						if(reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement("BccRecipients", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					while(true)
					{
						if(reader.IsStartElement("SmtpAddress","http://schemas.microsoft.com/exchange/services/2006/types"))
						{
							string smtpAddress = reader.ReadString();										
							bccRecipients.Add(smtpAddress);						
						}	

						if(reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement("CreatedTime", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{
					string str = reader.ReadString();
					createdTime = Util.ParseDateTime(str);
				}
				else if(reader.IsStartElement("ReceivedTime", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{
					string str = reader.ReadString();
					receivedTime = Util.ParseDateTime(str);
				}
				else if(reader.IsStartElement("SentTime", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					string str = reader.ReadString();
					sentTime = Util.ParseDateTime(str);
				}
				else if(reader.IsStartElement("Subject", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					subject = reader.ReadString();
				}
				else if(reader.IsStartElement("Size", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					// An empty Size element leaves size at 0; a non-numeric value makes int.Parse
					// throw, which aborts the whole item.
					string str = reader.ReadString();
					if(str != null  && str.Length > 0)
					{
						size = int.Parse(str);
					}
				}
				else if(reader.IsStartElement("Preview", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					preview = reader.ReadString();
				}
				else if(reader.IsStartElement("Importance", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					// Importance keeps its None default when the element is empty.
					string str = reader.ReadString();
					if(str != null  && str.Length > 0)
					{
						importance = EnumUtil.ParseImportance(str);
					}
				}
				else if(reader.IsStartElement("HasAttachment", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					// bool.Parse accepts only "true" or "false" in any case, not "1" or "0", so
					// other text throws.
					string str = reader.ReadString();
					if(str != null  && str.Length > 0)
					{
						hasAttachment = bool.Parse(str);
					}
				}
				else if(reader.IsStartElement("Read", "http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					string str = reader.ReadString();
					if(str != null  && str.Length > 0)
					{
						isRead = bool.Parse(str);
					}
				}
				else if(reader.IsStartElement("ExtendedProperty","http://schemas.microsoft.com/exchange/services/2006/types"))
				{	
					ExtendedProperty extendedProperty = new ExtendedProperty(reader);
					extendedProperties.Add(extendedProperty);
				}

				// The end tag test stops the loop; without it the reader would run on into the
				// next sibling item.
				if(reader.LocalName == "SearchPreviewItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						// An empty SearchPreviewItem has no end tag, so returning here avoids
						// reading past it.
						return;
					}
				}

				reader.Read();
			}
		}


		/// <summary>
		/// Falls back to the type name when no Subject was present in the reply.
		/// </summary>
		public override string ToString()
		{
			if(subject != null)
			{
				return subject;
			}
			else
			{
				return base.ToString ();
			}
		}
	}
}
