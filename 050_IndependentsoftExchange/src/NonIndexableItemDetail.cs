using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a non-indexable item.
	/// </summary>

    public class NonIndexableItemDetail
    {
		private ItemId itemId;
		private ItemIndexError errorCode;
		private string errorDescription;
		private bool isPartiallyIndexed;
		private bool isPermanentFailure;
		private string sortValue;
		private int attemptCount;
		private DateTime lastAttemptTime;
		private string additionalInfo;

		/// <summary>
		/// Create an instance of NonIndexableItemDetail class.
		/// </summary>
		
		public NonIndexableItemDetail()
		{
		}

		internal NonIndexableItemDetail(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads child elements until the closing NonIndexableItemDetail tag; unknown children are
		/// stepped over by reader.Read.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == Util.TNamespace)
				{
					itemId   = new ItemId(reader, "ItemId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					// Empty text keeps the field at its default instead of making the enum parser
					// fail.
					if(value != null && value.Length > 0)
					{
						errorCode = EnumUtil.ParseItemIndexError(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ErrorDescription" && reader.NamespaceURI == Util.TNamespace)
				{
					errorDescription = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsPartiallyIndexed" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						// bool.Parse accepts only "True"/"False" in any case; other text throws
						// FormatException.
						isPartiallyIndexed = bool.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsPermanentFailure" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						isPermanentFailure = bool.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "SortValue" && reader.NamespaceURI == Util.TNamespace)
				{
					sortValue = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "AttemptCount" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						// int.Parse uses the current culture and throws on values outside the int
						// range.
						attemptCount = int.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "LastAttemptTime" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						// Parsed with the invariant culture so the server's timestamp format does
						// not depend on the client locale.
						lastAttemptTime = DateTime.Parse(value, CultureInfo.InvariantCulture);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "AdditionalInfo" && reader.NamespaceURI == Util.TNamespace)
				{
					additionalInfo = reader.ReadString();
				}
				
				// The end check runs after a value read, because ReadString can leave the reader
				// on the closing tag of the parent.
				if(reader.LocalName == "NonIndexableItemDetail" && reader.NamespaceURI == Util.TNamespace)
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
		/// Represents the ItemID of a non-indexable item.
		/// </summary>

        public ItemId ItemId
        {
            get
            {
                return itemId;
            }
        }

		/// <summary>
		/// Represents the error code that is associated with the indexing failure. 
		/// </summary>

        public ItemIndexError ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

		/// <summary>
		/// Represents the error description that is associated with the non-indexable item.
		/// </summary>

        public string ErrorDescription
        {
            get
            {
                return errorDescription;
            }
        }

		/// <summary>
		/// Represents if the item is partially indexed because of certain reasons (for example, the crawler cannot completely extract text, like in case of deeply nested attachments).
		/// </summary>

        public bool IsPartiallyIndexed
        {
            get
            {
                return isPartiallyIndexed;
            }
        }

		/// <summary>
		/// Represents whether the item is a permanent failure (for example, file format not supported, file too large).
		/// </summary>

        public bool IsPermanentFailure
        {
            get
            {
                return isPermanentFailure;
            }
        }

		/// <summary>
		/// Represents the property value that is used for sorting the non-indexable item. 
		/// </summary>

        public string SortValue
        {
            get
            {
                return sortValue;
            }
        }

		/// <summary>
		/// Represents the attempts that were made to index the item. 
		/// </summary>

        public int AttemptCount
        {
            get
            {
                return attemptCount;
            }
        }

		/// <summary>
		/// Represents the last time when indexing was attempted on the item.
		/// </summary>

        public DateTime LastAttemptTime
        {
            get
            {
                return lastAttemptTime;
            }
        }

		/// <summary>
		/// Represents the additional error details for the search service ingestion process.
		/// </summary>

        public string AdditionalInfo
        {
            get
            {
                return additionalInfo;
            }
        }
    }
}
