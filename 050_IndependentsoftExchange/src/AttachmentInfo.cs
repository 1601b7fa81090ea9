namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents info of an attachment.
	/// </summary>
	public abstract class AttachmentInfo
	{
		/// <summary>
		/// Internal fields let derived attachment types and parsers set values directly, bypassing
		/// the setters.
		/// </summary>
		internal string id;
		internal string name;
		internal string contentType;
		internal string contentId;
		internal string contentLocation;
		/// <summary>
		/// Size in bytes. Zero means either an unset value or an empty attachment.
		/// </summary>
		internal int size;
		/// <summary>
		/// Left at DateTime.MinValue until a value is assigned.
		/// </summary>
		internal System.DateTime lastModifiedTime;
		/// <summary>
		/// False by default, so attachments are not inline unless set.
		/// </summary>
		internal bool isInline;

		/// <summary>
		/// Gets the attachment identifier.
		/// </summary>
		public string Id
		{
			get{return id;}
			set{id = value;}
		}

		/// <summary>
		/// Gets or sets the attachment name.
		/// </summary>
		public string Name
		{
			get{return name;}
			set{name = value;}
		}

		/// <summary>
		/// Gets or sets the attachment content type.
		/// </summary>
		public string ContentType
		{
			get{return contentType;}
			set{contentType = value;}
		}

		/// <summary>
		/// Gets the attachment content id. The value of the content identifier uniquely identifies the  attachment.
		/// </summary>
		public string ContentId
		{
			get{return contentId;}
			set{contentId = value;}
		}

		/// <summary>
		/// Gets or sets where to get the binary content of an attachment or e-mail message from.
		/// </summary>
		public string ContentLocation
		{
			get{return contentLocation;}
			set{contentLocation = value;}
		}

		/// <summary>
		/// Gets the size, in bytes, of an attachment.
		/// </summary>
		public int Size
		{
			get{return size;}
			set{size = value;}
		}

		/// <summary>
		/// Gets the date and time stamp for when an attachment was last modified.
		/// </summary>
		public System.DateTime LastModifiedTime
		{
			get{return lastModifiedTime;}
			set{lastModifiedTime = value;}
		}

		/// <summary>
		/// Gets or sets the flag indicating if an attachment should be treated as an inline attachment.
		/// </summary>
		public bool IsInline
		{
			get{return isInline;}
			set{isInline = value;}
		}
	}
}
