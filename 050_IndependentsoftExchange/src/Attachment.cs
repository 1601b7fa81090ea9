using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a base attachment.
	/// </summary>
	public abstract class Attachment
	{
		/// <summary>
		/// The fields are internal so that code in the assembly can fill them directly, without
		/// going through the public setters.
		/// </summary>
		internal AttachmentId attachmentId;
		internal string name;
		internal string contentType;
		internal string contentId;
		internal string contentLocation;
		internal int size;
		/// <summary>
		/// Stays at DateTime.MinValue until it is set.
		/// </summary>
		internal DateTime lastModifiedTime;
		internal bool isInline;

		/// <summary>
		/// Each subclass writes its own XML form for requests.
		/// </summary>
		protected internal abstract string ToXml();

		/// <summary>
		/// Gets or sets the attachment identifier.
		/// </summary>
		public AttachmentId AttachmentId
		{
			get
			{
				return attachmentId;
			}
			set
			{
				attachmentId = value;
			}
		}

		/// <summary>
		/// Gets or sets the attachment name.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Gets or sets the content type.
		/// </summary>
		public string ContentType
		{
			get
			{
				return contentType;
			}
			set
			{
				contentType = value;
			}
		}

		/// <summary>
		/// Gets or sets the content identifier.
		/// </summary>
		public string ContentId
		{
			get
			{
				return contentId;
			}
			set
			{
				contentId = value;
			}
		}

		/// <summary>
		/// Gets or sets the content location.
		/// </summary>
		public string ContentLocation
		{
			get
			{
				return contentLocation;
			}
			set
			{
				contentLocation = value;
			}
		}

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		public int Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		/// <summary>
		/// Gets or sets the last modified time.
		/// </summary>
		public DateTime LastModifiedTime
		{
			get
			{
				return lastModifiedTime;
			}
			set
			{
				lastModifiedTime = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the attachment is inline.
		/// </summary>
		public bool IsInline
		{
			get
			{
				return isInline;
			}
			set
			{
				isInline = value;
			}
		}
	}
}
