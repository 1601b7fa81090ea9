using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents mail tips
	/// </summary>
	public class MailTips
	{
		private Mailbox recipient;
		private MailTipType pendingMailTips;
		private OutOfOfficeMailTip outOfOffice;
		private bool isMailboxFull;
		private string customMailTip;
		private int totalMemberCount;
		private int externalMemberCount;
		private int maxMessageSize;
		private bool deliveryRestricted;
		private bool isModerated;
		private bool invalidRecipient;

		/// <summary>
		/// This is internal, so callers outside the library get MailTips only from a parsed reply.
		/// </summary>
		internal MailTips()
		{
		}

		internal MailTips(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Parsing ends on the MailTips element in the messages namespace, while the child elements
		/// are matched in the types namespace.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "RecipientAddress" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					// Mailbox is given the element name so that it knows where its own parse ends.
					recipient = new Mailbox(reader, "RecipientAddress");
				}
				else if (reader.IsStartElement() && reader.LocalName == "PendingMailTips" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					// Empty numeric, boolean or enum elements keep the defaults: false, 0, or the
					// enum default.
					if(text != null && text.Length > 0)
					{
						pendingMailTips = EnumUtil.ParseMailTipType(text);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "OutOfOffice" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					outOfOffice = new OutOfOfficeMailTip(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "MailboxFull" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						// Boolean.Parse accepts "true" and "false" in any case, with surrounding
						// spaces allowed. The XML form "1" or "0" throws a FormatException.
						isMailboxFull = Boolean.Parse(text);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CustomMailTip" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					customMailTip = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "TotalMemberCount" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						// Counts are parsed with the invariant culture and throw on values above
						// int.MaxValue or on non-numeric text.
						totalMemberCount = Int32.Parse(text,CultureInfo.InvariantCulture);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ExternalMemberCount" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						externalMemberCount = Int32.Parse(text, CultureInfo.InvariantCulture);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MaxMessageSize" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						maxMessageSize = Int32.Parse(text, CultureInfo.InvariantCulture);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "DeliveryRestricted" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						deliveryRestricted = Boolean.Parse(text);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsModerated" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						isModerated = Boolean.Parse(text);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "InvalidRecipient" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						invalidRecipient = Boolean.Parse(text);
					}
				}
				
				if((reader.LocalName == "MailTips") && (reader.NamespaceURI == Constants.MessagesNamespace))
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
		/// The recipient address.
		/// </summary>
		public Mailbox Recipient 
		{
			get{return recipient;}
		}
		
		/// <summary>
		/// Flags that represent combined, true or false, status for the recipient.
		/// </summary>
		public MailTipType PendingMailTips 
		{
			get{return pendingMailTips;}
		}
		
		/// <summary>
		/// Whether the recipient is out of office.
		/// </summary>
		public OutOfOfficeMailTip OutOfOffice 
		{
			get{return outOfOffice;}
		}
		
		/// <summary>
		/// Whether the recipient mailbox has exceeded quota.
		/// </summary>
		public bool IsMailboxFull 
		{
			get{return isMailboxFull;}
		}
		
		/// <summary>
		/// String value set by the administrator.
		/// </summary>
		public string CustomMailTip 
		{
			get{return customMailTip;}
		}
		
		/// <summary>
		/// The total number of members if the recipient is a distribution group.
		/// </summary>
		public int TotalMemberCount 
		{
			get{return totalMemberCount;}
		}
		
		/// <summary>
		/// The number of members outside of the organization tree if the recipient is a distribution group.
		/// </summary>
		public int ExternalMemberCount 
		{
			get{return externalMemberCount;}
		}
		
		/// <summary>
		/// Quota for maximum message size when sending to the current recipient.
		/// </summary>
		public int MaxMessageSize 
		{
			get{return maxMessageSize;}
		}
		
		/// <summary>
		/// Whether the recipient is a distribution group member, and if restricted the sender must in the list of approvers.
		/// </summary>
		public bool DeliveryRestricted 
		{
			get{return deliveryRestricted;}
		}
		
		/// <summary>
		/// Flag that indicates if the recipient is moderated.
		/// </summary>
		public bool IsModerated 
		{
			get{return isModerated;}
		}
		
		/// <summary>
		/// Flag that specifies whether the recipient is invalid.
		/// </summary>
		public bool InvalidRecipient 
		{
			get{return invalidRecipient;}
		}
	}
}
