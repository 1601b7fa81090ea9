using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents information about a mailbox.
	/// </summary>
	public class MailboxStatisticsItem
	{
		private string mailboxId;
		private string displayName;
		private int itemCount;
		private long size;

		/// <summary>
		/// Constructs a new MailboxStatisticsItem.
		/// </summary>
		public MailboxStatisticsItem()
		{
		}

		internal MailboxStatisticsItem(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// The end marker is MailboxStat, not MailboxStatisticsItem, so the reader must be inside a
		/// MailboxStat element.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "MailboxId" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					mailboxId = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					displayName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ItemCount" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					// An empty count or size keeps 0.
					if(text != null && text.Length > 0)
					{
						// Int32.Parse uses the current culture here and throws on values above
						// int.MaxValue. Size is a 64-bit value.
						itemCount = Int32.Parse(text);
					} 
				}
				else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					if(text != null && text.Length > 0)
					{
						size = Int64.Parse(text);
					} 
				}
				
				if((reader.LocalName == "MailboxStat") && (reader.NamespaceURI == Constants.TypesNamespace))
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
		/// Returns a string that represents current object.
		/// </summary>
		/// <returns>String that represents current object</returns>
		public override string ToString()
		{
            // With no display name, the base ToString returns the type name.
            if (displayName != null)
            {
                return displayName;
            }

            return base.ToString();
		}


		/// <summary>
		/// Gets an SMTP address of the mailbox.
		/// </summary>
		public string MailboxId 
		{
			get{return mailboxId;}
		}

		/// <summary>
		/// Gets the user name that is associated with the mailbox.
		/// </summary>
		public string DisplayName 
		{
			get{return displayName;}
		}

		/// <summary>
		/// Gets number of items in the mailbox.
		/// </summary>
		public int ItemCount 
		{
			get{return itemCount;}
		}

		/// <summary>
		/// Gets size in bytes of the mailbox.
		/// </summary>
		public long Size 
		{
			get{return size;}
		}
	}
}
