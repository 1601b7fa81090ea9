using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Provides information about the number of non-indexable items in a mailbox.
	/// </summary>
    public class NonIndexableItemStatistic
    {
		private string mailbox;
		private long itemCount;
		private string errorMessage;

		/// <summary>
		/// Constructs a new instance of NonIndexableItemStatistic class.
		/// </summary>

		public NonIndexableItemStatistic()
		{

		}

		/// <summary>
		/// Expects the reader on the NonIndexableItemStatistic start element.
		/// </summary>
		internal NonIndexableItemStatistic(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Util.TNamespace)
				{
					mailbox = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ItemCount" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					// An empty ItemCount leaves the count at zero; a number too large for long
					// throws OverflowException.
					if(value != null && value.Length > 0)
					{
						itemCount = long.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ErrorMessage" && reader.NamespaceURI == Util.TNamespace)
				{
					errorMessage = reader.ReadString();
				}

				// An empty NonIndexableItemStatistic element ends parsing at once, leaving all
				// fields at their defaults.
				if(reader.LocalName == "NonIndexableItemStatistic" && reader.NamespaceURI == Util.TNamespace)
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
		/// Represents the email address of the mailbox.
		/// </summary>

        public string Mailbox
        {
            get
            {
                return mailbox;
            }
        }

		/// <summary>
		/// Represents the number of non-indexable items in the mailbox.
		/// </summary>

        public long ItemCount
        {
            get
            {
                return itemCount;
            }
        }

		/// <summary>
		/// Represents the error message that was returned while attempting to get item count for the mailbox specified in the Mailbox element.
		/// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }
    }
}
