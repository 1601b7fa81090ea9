/*
 * Reads the metadata of a file attachment from Exchange XML without its content bytes. The fields
 * come from the AttachmentInfo base, plus a contact-photo flag. The internal constructor takes a
 * reader positioned on a FileAttachment start tag, and Parse advances that shared reader to the
 * matching end tag so the caller continues after it. Any Content child has no branch, so the loop
 * steps over it and no bytes are kept.
 */
using Crestron.SimplSharp;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class FileAttachmentInfo : AttachmentInfo
    {
        private bool isContactPhoto;

        public FileAttachmentInfo()
        {
        }

        internal FileAttachmentInfo(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                // Only the Id attribute of AttachmentId is stored, read straight off the start
                // tag. The element is not parsed as a whole.
                if (reader.IsStartElement() && reader.LocalName == "AttachmentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.id = reader.GetAttribute("Id");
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
                    // Size stays 0 when the element is empty. Non-numeric text makes int.Parse
                    // throw.
                    string tempSize = reader.ReadString();

                    if (tempSize != null && tempSize.Length > 0)
                    {
                        size = int.Parse(tempSize);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempLastModifiedTime = reader.ReadString();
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
                    // bool.Parse accepts "true"/"false" in any letter case and throws on anything
                    // else. Empty text leaves the flag false.
                    string tempIsContactPhoto = reader.ReadString();

                    if (tempIsContactPhoto != null && tempIsContactPhoto.Length > 0)
                    {
                        isContactPhoto = bool.Parse(tempIsContactPhoto);
                    }
                }

                // The loop ends at the FileAttachment element, the same element name
                // FileAttachment.Parse uses, not at an element named after this class. A
                // self-closing element returns because no end tag follows.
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
    }
}
