/*
 * Holds the outcome for one mailbox that an Exchange operation reported as failed: its address, a
 * numeric error code, a message and an archive flag. The internal constructor reads these from an
 * XML reader positioned on the FailedMailbox start tag. Parse advances that shared reader to the
 * matching end tag, so the caller continues after it. Instances built with the public constructor
 * keep default values, because every property is read-only.
 */
using Crestron.SimplSharp;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class FailedMailbox
    {
        private string mailbox;
        private int errorCode;
        private string errorMessage;
        private bool isArchive;
        
        public FailedMailbox()
        {
        }
        
        internal FailedMailbox(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    mailbox = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempErrorCode = reader.ReadString();

                    // ErrorCode stays 0 when the element is missing or empty. int.Parse throws
                    // FormatException on non-numeric text, and the exception is not caught here.
                    if (tempErrorCode != null && tempErrorCode.Length > 0)
                    {
                        this.errorCode = int.Parse(tempErrorCode);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ErrorMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.errorMessage = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsArchive" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempIsArchive = reader.ReadString();

                    // bool.Parse accepts "true" or "false" in any letter case and throws on other
                    // text such as "1". Empty text leaves the flag false.
                    if (tempIsArchive != null && tempIsArchive.Length > 0)
                    {
                        this.isArchive = bool.Parse(tempIsArchive);
                    }
                }

                // Breaks on the FailedMailbox end tag. A self-closing FailedMailbox has no end
                // tag, so the method returns straight away rather than reading past it.
                if (reader.LocalName == "FailedMailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// Uses the mailbox address when one was parsed. Otherwise it falls back to
        /// object.ToString, which gives the type name.
        /// </summary>
        public override string ToString()
        {
            if (mailbox != null)
            {
                return mailbox;
            }

            return base.ToString();
        }

        public string Mailbox
        {
            get { return mailbox; }
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        public bool IsArchive
        {
            get { return isArchive; }
        }
    }
}
