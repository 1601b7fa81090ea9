/*
 * Represents an Exchange file attachment whose bytes are held in memory. The bytes can come from a
 * file path, a stream, a byte array or the Content element of a server response. Parse fills the
 * inherited attachment fields and the content from an XML reader, and ToXml writes them back as a
 * t:FileAttachment element for a request. Save and GetStream hand the bytes back out to a file or
 * a stream. The content array is the one piece of state these paths share, and when it is null or
 * empty the save methods write nothing.
 */
using System;
using Crestron.SimplSharp;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class FileAttachment : Attachment
    {
        private bool isContactPhoto;
        /// <summary>
        /// Raw attachment bytes. Byte arrays passed to the constructors or to the Content setter
        /// are stored by reference, so the caller's later edits to that array show up here.
        /// </summary>
        private byte[] content;

        public FileAttachment()
        {
        }

        /// <summary>
        /// Takes the attachment name from the file-name part of the path via FileInfo.Name, then
        /// loads the whole file into a buffer sized from the stream length.
        /// </summary>
        public FileAttachment(string filePath)
        {
            Crestron.SimplSharp.CrestronIO.FileStream.CreateDirAndCheckFile(ref filePath, System.IO.FileMode.Create);
            Crestron.SimplSharp.CrestronIO.FileInfo fileInfo = new Crestron.SimplSharp.CrestronIO.FileInfo(filePath);
            this.name = fileInfo.Name;

            Crestron.SimplSharp.CrestronIO.FileStream stream = new Crestron.SimplSharp.CrestronIO.FileStream(filePath, Crestron.SimplSharp.CrestronIO.FileMode.Open, Crestron.SimplSharp.CrestronIO.FileAccess.Read);

            // The buffer is sized before the using block, because Length has to be read while the
            // stream is still open. The using block then closes the file once it has been read.
            this.content = new byte[stream.Length];
            using (stream)
            {
                stream.Read(content, 0, content.Length);
            }
        }

        /// <summary>
        /// Same file load as the single-argument overload, but the caller supplies the name instead
        /// of it being taken from the path.
        /// </summary>
        public FileAttachment(string filePath, string name)
        {
            Crestron.SimplSharp.CrestronIO.FileStream.CreateDirAndCheckFile(ref filePath, System.IO.FileMode.Create);
            this.name = name;

            Crestron.SimplSharp.CrestronIO.FileStream stream = new Crestron.SimplSharp.CrestronIO.FileStream(filePath, Crestron.SimplSharp.CrestronIO.FileMode.Open, Crestron.SimplSharp.CrestronIO.FileAccess.Read);

            this.content = new byte[stream.Length];
            using (stream)
            {
                stream.Read(content, 0, content.Length);
            }
        }

        public FileAttachment(string filePath, string name, string contentType)
        {
            Crestron.SimplSharp.CrestronIO.FileStream.CreateDirAndCheckFile(ref filePath, System.IO.FileMode.Create);
            this.name = name;
            this.contentType = contentType;

            Crestron.SimplSharp.CrestronIO.FileStream stream = new Crestron.SimplSharp.CrestronIO.FileStream(filePath, Crestron.SimplSharp.CrestronIO.FileMode.Open, Crestron.SimplSharp.CrestronIO.FileAccess.Read);

            this.content = new byte[stream.Length];
            using (stream)
            {
                stream.Read(content, 0, content.Length);
            }
        }

        /// <summary>
        /// Chains to the three-argument overload with a null name and content type, so ToXml later
        /// leaves out both elements.
        /// </summary>
        public FileAttachment(Crestron.SimplSharp.CrestronIO.Stream stream)
            : this((Crestron.SimplSharp.CrestronIO.Stream)stream, null)
        {
        }

        public FileAttachment(Crestron.SimplSharp.CrestronIO.Stream stream, string name)
            : this((Crestron.SimplSharp.CrestronIO.Stream)stream, name, null)
        {
        }

        /// <summary>
        /// Reads stream.Length bytes starting at the stream's current position. The caller's stream
        /// is not disposed here, so the caller keeps ownership of it.
        /// </summary>
        public FileAttachment(Crestron.SimplSharp.CrestronIO.Stream stream, string name, string contentType)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            this.name = name;
            this.contentType = contentType;

            this.content = new byte[stream.Length];
            stream.Read(content, 0, content.Length);
        }

        /// <summary>
        /// The array is kept as it is, without a copy. A null buffer leaves Content null, and ToXml
        /// then writes no Content element.
        /// </summary>
        public FileAttachment(byte[] buffer)
        {
            this.content = buffer;
        }

        public FileAttachment(byte[] buffer, string name)
        {
            this.content = buffer;
            this.name = name;
        }

        public FileAttachment(byte[] buffer, string name, string contentType)
        {
            this.content = buffer;
            this.name = name;
            this.contentType = contentType;
        }

        internal FileAttachment(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Each recognised child element fills one field. ReadString leaves the reader on that
        /// child's end tag, and the Read at the bottom of the loop moves on from there.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "AttachmentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // AttachmentId parses itself from the same reader and advances it past its own
                    // element.
                    attachmentId = new AttachmentId(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    name = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContentType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    contentType = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    contentId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContentLocation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    contentLocation = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Size stays at its default when the element is empty. Non-numeric text makes
                    // int.Parse throw.
                    string tempSize = reader.ReadString();

                    if (tempSize != null && tempSize.Length > 0)
                    {
                        size = int.Parse(tempSize);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempLastModifiedTime = reader.ReadString();
                    // The text goes to Util.ParseDateTime without the empty check the other fields
                    // get.
                    lastModifiedTime = Util.ParseDateTime(tempLastModifiedTime);
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsInline" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempIsInLine = reader.ReadString();

                    if (tempIsInLine != null && tempIsInLine.Length > 0)
                    {
                        isInline = bool.Parse(tempIsInLine);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsContactPhoto" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempIsContactPhoto = reader.ReadString();

                    if (tempIsContactPhoto != null && tempIsContactPhoto.Length > 0)
                    {
                        isContactPhoto = bool.Parse(tempIsContactPhoto);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Content" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The element text is decoded from base64. For example, "AQID" gives the three
                    // bytes 1, 2, 3. Empty text leaves the existing content unchanged.
                    string context = reader.ReadString();

                    if (context != null && context.Length > 0)
                    {
                        this.content = System.Convert.FromBase64String(context);
                    }
                }

                // Stops on the FileAttachment end tag. A self-closing element returns at once
                // because it has no end tag.
                if (reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Delegates with overwrite set to false, so an existing file at that path is not replaced.
        /// </summary>
        public void Save(string filePath)
        {
            Crestron.SimplSharp.CrestronIO.FileStream.CreateDirAndCheckFile(ref filePath, System.IO.FileMode.Create);
            Save(filePath, false);
        }

        public void Save(string filePath, bool overwrite)
        {
            Crestron.SimplSharp.CrestronIO.FileStream.CreateDirAndCheckFile(ref filePath, System.IO.FileMode.Create);

            // With null or empty content, no file is opened and nothing is written.
            if (this.content != null && this.content.Length > 0)
            {
                // CreateNew fails when the file already exists. Create, chosen when overwrite is
                // true, replaces an existing file.
                Crestron.SimplSharp.CrestronIO.FileMode fileMode = Crestron.SimplSharp.CrestronIO.FileMode.CreateNew;

                if (overwrite)
                {
                    fileMode = Crestron.SimplSharp.CrestronIO.FileMode.Create;
                }

                Crestron.SimplSharp.CrestronIO.FileStream stream = new Crestron.SimplSharp.CrestronIO.FileStream(filePath, fileMode, Crestron.SimplSharp.CrestronIO.FileAccess.Write);

                using (stream)
                {
                    stream.Write(this.content, 0, content.Length);
                }
            }
        }

        public void Save(Crestron.SimplSharp.CrestronIO.Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // The using block disposes the caller's stream once the bytes are written. With no
            // content, nothing is written and the stream is left open.
            if (this.content != null && this.content.Length > 0)
            {
                using (stream)
                {
                    stream.Write(this.content, 0, content.Length);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no content. An empty array gives a stream of length 0.
        /// </summary>
        public Crestron.SimplSharp.CrestronIO.Stream GetStream()
        {
            if (this.content != null)
            {
                Crestron.SimplSharp.CrestronIO.MemoryStream stream = new Crestron.SimplSharp.CrestronIO.MemoryStream(this.content);

                return stream;
            }

            return null;
        }

        /// <summary>
        /// Writes elements in the order Name, ContentType, ContentId, ContentLocation, IsInline,
        /// IsContactPhoto, Content. Text values pass through Util.EncodeEscapeCharacters, and null
        /// ones are omitted. The two flags appear only when true. AttachmentId, Size and
        /// LastModifiedTime are never written, even when they were parsed.
        /// </summary>
        protected internal override string ToXml()
        {
            string xml = "<t:FileAttachment>";

            if (name != null)
            {
                xml += "<t:Name>" + Util.EncodeEscapeCharacters(name) + "</t:Name>";
            }

            if (contentType != null)
            {
                xml += "<t:ContentType>" + Util.EncodeEscapeCharacters(contentType) + "</t:ContentType>";
            }

            if (contentId != null)
            {
                xml += "<t:ContentId>" + Util.EncodeEscapeCharacters(contentId) + "</t:ContentId>";
            }

            if (contentLocation != null)
            {
                xml += "<t:ContentLocation>" + Util.EncodeEscapeCharacters(contentLocation) + "</t:ContentLocation>";
            }

            if (isInline)
            {
                xml += "<t:IsInline>true</t:IsInline>";
            }

            if (isContactPhoto)
            {
                xml += "<t:IsContactPhoto>true</t:IsContactPhoto>";
            }

            // Content bytes 1, 2, 3 become <t:Content>AQID</t:Content>. An empty array still
            // writes an empty Content element, while null writes none.
            if (content != null)
            {
                string context = System.Convert.ToBase64String(content, 0, content.Length);
                xml += "<t:Content>" + context + "</t:Content>";
            }
        
            xml += "</t:FileAttachment>";

            return xml;
        }

        /// <summary>
        /// Returns the attachment name when set. Otherwise it falls back to object.ToString.
        /// </summary>
        public override string ToString()
        {
            if (name != null)
            {
                return name;
            }

            return base.ToString();
        }

        public bool IsContactPhoto
        {
            get { return isContactPhoto; }
            set { isContactPhoto = value; }
        }

        public byte[] Content
        {
            get { return content; }
            set { content = value; }
        }
    }
}
