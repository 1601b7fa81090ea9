/*
 * Reads a GetUserPhoto XML response stream during construction into the status fields inherited
 * from Response plus a change flag and photo bytes. Unlike the nested loops used elsewhere, Parse
 * checks every node at one flat level. MessageText, ResponseCode and the other children are
 * matched wherever they appear in the stream, not only inside the response element. A later match
 * of the same element overwrites the earlier value.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to a GetUserPhoto operation
    /// </summary>
    public class GetUserPhotoResponse : Response
    {
        /// <summary>
        /// Stays false when HasChanged is absent or empty.
        /// </summary>
        private bool hasChanged = false;
        /// <summary>
        /// Stays null when PictureData is absent or empty, so callers must check for null before
        /// using the bytes.
        /// </summary>
        private byte[] pictureData = null;


        /// <summary>
        /// Keeps outside code from creating an instance that was not parsed from a stream.
        /// </summary>
        private GetUserPhotoResponse()
        {

        }

        internal GetUserPhotoResponse(Stream stream)
        {
            Parse(stream);
        }

        private void Parse(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // Ignore makes the reader skip a DOCTYPE declaration instead of processing it or
            // throwing on it.
            reader.DtdProcessing = DtdProcessing.Ignore;

            // Each node is tested once, and the loop ends only when Read reports the end of the
            // stream.
            while(reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "GetUserPhotoResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Only the attribute is read here; the reader stays on the start tag, and the
                    // next Read enters the element's children.
                    string responseClassValue = reader.GetAttribute("ResponseClass");

                    if (responseClassValue != null && responseClassValue.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(responseClassValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string value = reader.ReadString();
                    responseCode = EnumUtil.ParseResponseCode(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasChanged" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                     // ReadString returns an empty string for an element with no text, which the
                     // check below treats as not set.
                     string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case, with
                        // surrounding whitespace. Other text, such as "1", throws a
                        // FormatException out of the constructor.
                        hasChanged = bool.Parse(value); 
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PictureData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string pictureDataValue = reader.ReadString();

                    if (pictureDataValue != null && pictureDataValue.Length > 0)
                    {
                        // Base64 text decodes to bytes. For example, "AQID" gives the three bytes
                        // 1, 2, 3, since every four characters yield three bytes. Invalid text
                        // throws a FormatException.
                        pictureData = Convert.FromBase64String(pictureDataValue);
                    }
                }
            }
        }
          
        /// <summary>
        /// Gets a value that indicates whether the photo has changed since the picture identified by the ChangeKey value was last retrieved
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return hasChanged;
            }
        }


        /// <summary>
        /// Gets the binary image data of the user photo
        /// </summary>
        public byte[] PictureData
        {
            get
            {
                // Returns the parsed array itself, not a copy, so changes made through it are
                // visible to later callers.
                return pictureData;
            }
        }    
    }
}
