using System;
using System.Text;
using Crestron.SimplSharp.CrestronIO;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the item for uploading into messaging system.
	/// </summary>
	public class UploadItem
	{
		private ItemId itemId;

        private FolderId parentFolderId;

        private string data;

        private CreateAction createAction;

        private bool isAssociated;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UploadItem()
        {
        }

        /// <summary>
        /// Constructor taking the local physical path to file.
        /// </summary>
        /// <param name="filePath">The local physical path to file</param>
        public UploadItem(string filePath)
        {
			// The file contents are decoded as ASCII, so bytes above 0x7F turn into '?'. The data
			// is expected to be text that is already safe to embed, such as base64.
			filePath = Util.CheckPath (filePath);
			
			using (FileStream fileStream = new FileStream (filePath, FileMode.Open, FileAccess.Read)) {
				byte[] buffer = new byte[fileStream.Length];
				// A single Read is assumed to fill the buffer; a short read would leave trailing
				// zero bytes in the data.
				fileStream.Read (buffer, 0, buffer.Length);
				data = Encoding.ASCII.GetString (buffer, 0, buffer.Length);
			}
        }

        /// <summary>
        /// Constructor taking the local physical path to file and parent folder where to save current item.
        /// </summary>
        /// <param name="filePath">The local physical path to file</param>
        /// <param name="parentFolderId">The identifier of the folder that should be used as the parent folder.</param>
        public UploadItem(string filePath, FolderId parentFolderId)
            : this(filePath)
        {
			// This re-validates a path that the chained constructor already checked; the
			// reassigned local is not used afterwards.
			filePath = Util.CheckPath(filePath);
			this.parentFolderId = parentFolderId;
        }

        /// <summary>
        /// Constructor taking the file stream.
        /// </summary>
        /// <param name="stream">The file stream</param>
        public UploadItem(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Requires a seekable stream with a known Length, read from its current position. A
            // single Read call may return fewer bytes than requested, leaving zeros at the end.
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            data = Encoding.ASCII.GetString(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Constructor taking the file stream and parent folder where to save current item.
        /// </summary>
        /// <param name="stream">The file stream</param>
        /// <param name="parentFolderId">The identifier of the folder that should be used as the parent folder.</param>
        public UploadItem(Stream stream, FolderId parentFolderId)
            : this(stream)
        {
            this.parentFolderId = parentFolderId;
        }

        /// <summary>
        /// Constructor file byte array.
        /// </summary>
        /// <param name="buffer">File byte array</param>
        public UploadItem(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }


            data = Encoding.ASCII.GetString(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Constructor file byte array and parent folder where to save current item.
        /// </summary>
        /// <param name="buffer">File byte array</param>
        /// <param name="parentFolderId">The identifier of the folder that should be used as the parent folder.</param>
        public UploadItem(byte[] buffer, FolderId parentFolderId)
            : this(buffer)
        {
            this.parentFolderId = parentFolderId;
        }

        internal string ToXml()
        {
            // CreateAction is always emitted; the enum's default value is used when it was never
            // set.
            string createActionString = " CreateAction=\"" + EnumUtil.ParseCreateAction(createAction) + "\"";

            if (isAssociated)
            {
                createActionString += " IsAssociated=\"true\"";
            }

            string itemString = "<t:Item" + createActionString + ">";

            if (parentFolderId != null)
            {
                itemString += parentFolderId.ToXml("t:ParentFolderId");
            }

            if (itemId != null)
            {
                itemString += itemId.ToXml();
            }   


            if (data != null)
            {
                // Data is inserted without escaping, so it must contain no XML special characters
                // (base64 text satisfies this).
                itemString += "<t:Data>" + data + "</t:Data>";          
            }
            
            itemString += "</t:Item>";

            return itemString;
        }

		/// <summary>
		/// Gets or sets the unique identifier and change key of an existing item.
		/// </summary>
		public ItemId ItemId 
		{
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
            }
		}

		/// <summary>
		/// Gets or sets the identifier of the folder that should be used as the parent folder.
		/// </summary>
		public FolderId ParentFolderId 
		{
            get
            {
                return parentFolderId;
            }
            set
            {
                parentFolderId = value;
            }
		}

		/// <summary>
		/// Gets or sets the data for the item.
		/// </summary>
		public string Data 
		{
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
		}

		/// <summary>
		/// Gets or sets the create action.
		/// </summary>
		public CreateAction CreateAction 
		{
            get
            {
                return createAction;
            }
            set
            {
                createAction = value;
            }
		}

		/// <summary>
		/// Specifies whether the document is an associated message and needs to be saved in Associated Contents table. False is default.
		/// </summary>
		public bool IsAssociated 
		{
            get
            {
                return isAssociated;
            }
            set
            {
                isAssociated = value;
            }
		}
	}
}
