/*
 * Static helpers for the Exchange item code that classify MAPI property tags, translate
 * property-type enumerations, parse dates, escape text for XML, build contact XML fragments, split
 * unindexed property URIs, assemble entry-ID and voting-option blobs, and expand compressed RTF
 * bodies. The methods keep no shared state. GetIndexedPropertyXml escapes its values through
 * EncodeEscapeCharacters, and DecompressRtfBody reads its header and tokens through ReadUInt8 and
 * ReadUInt32.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;
using Independentsoft.Msg;

namespace Independentsoft.Exchange
{
	internal partial class Util
	{
        /// <summary>
        /// Takes the low 16 bits of the tag as the type word and its low 12 bits as the base type,
        /// then picks the single or array kind. Example: 0x3001101F gives type word 0x101F and base
        /// 0x01F, and the 0x1000 bit makes it StringArray, while 0x0037001F gives String. Error and
        /// Boolean have no array case, so in that branch they give Null, as does any unlisted base
        /// type.
        /// </summary>
        internal static MapiPropertyType GetMapiPropertyType(long tag)
        {
            ushort propTag = (ushort)(tag & 0xFFFF);
            ushort type = (ushort)(propTag & 0x0FFF);

            // 61440 is 0xF000, so any of the four high bits of the type word selects the array
            // branch, not only 0x1000.
            if ((propTag & 61440) != 0) //multivalue
            {
                if (type == 0x0002)
                {
                    return MapiPropertyType.ShortArray;
                }
                else if (type == 0x0003)
                {
                    return MapiPropertyType.IntegerArray;
                }
                else if (type == 0x0004)
                {
                    return MapiPropertyType.FloatArray;
                }
                else if (type == 0x0005)
                {
                    return MapiPropertyType.DoubleArray;
                }
                else if (type == 0x0006)
                {
                    return MapiPropertyType.CurrencyArray;
                }
                else if (type == 0x0007)
                {
                    return MapiPropertyType.ApplicationTimeArray;
                }
                else if (type == 0x0014)
                {
                    return MapiPropertyType.LongArray;
                }
                else if (type == 0x001E)
                {
                    // 0x001E and 0x001F map to the same kind here and in the single-value branch,
                    // so the result cannot tell them apart.
                    return MapiPropertyType.StringArray;
                }
                else if (type == 0x001F)
                {
                    return MapiPropertyType.StringArray;
                }
                else if (type == 0x0040)
                {
                    return MapiPropertyType.SystemTimeArray;
                }
                else if (type == 0x0048)
                {
                    return MapiPropertyType.ClsidArray;
                }
                else if (type == 0x0102)
                {
                    return MapiPropertyType.BinaryArray;
                }
                else
                {
                    return MapiPropertyType.Null;
                }
            }
            else
            {
                if (type == 0x0002)
                {
                    return MapiPropertyType.Short;
                }
                else if (type == 0x0003)
                {
                    return MapiPropertyType.Integer;
                }
                else if (type == 0x0004)
                {
                    return MapiPropertyType.Float;
                }
                else if (type == 0x0005)
                {
                    return MapiPropertyType.Double;
                }
                else if (type == 0x0006)
                {
                    return MapiPropertyType.Currency;
                }
                else if (type == 0x0007)
                {
                    return MapiPropertyType.ApplicationTime;
                }
                else if (type == 0x000A)
                {
                    return MapiPropertyType.Error;
                }
                else if (type == 0x000B)
                {
                    return MapiPropertyType.Boolean;
                }
                else if (type == 0x0014)
                {
                    return MapiPropertyType.Long;
                }
                else if (type == 0x001E)
                {
                    return MapiPropertyType.String;
                }
                else if (type == 0x001F)
                {
                    return MapiPropertyType.String;
                }
                else if (type == 0x0040)
                {
                    return MapiPropertyType.SystemTime;
                }
                else if (type == 0x0048)
                {
                    return MapiPropertyType.Clsid;
                }
                else if (type == 0x0102)
                {
                    return MapiPropertyType.Binary;
                }
                else
                {
                    return MapiPropertyType.Null;
                }
            }
        }

		/// <summary>
		/// Returns DateTime.MinValue for null, empty or unparsable text instead of throwing, so
		/// callers must read MinValue as "no date". The invariant culture makes the result
		/// independent of the thread's culture.
		/// </summary>
		internal static DateTime ParseDateTime(string dateTimeString)
		{
			DateTime result = DateTime.MinValue;

			try
			{
				if (dateTimeString != null && dateTimeString.Length > 0)
				{
					result = DateTime.Parse(dateTimeString,  CultureInfo.InvariantCulture);
				}
			}
			catch (Exception)
			{

			}

			return result;
		}

        /// <summary>
        /// Null passes through as null. The quotes are escaped too, so the output fits element text
        /// and attribute values quoted with either quote character. Example: a&lt;"b" becomes
        /// a&amp;lt;&amp;quot;b&amp;quot;.
        /// </summary>
        internal static string EncodeEscapeCharacters(string input)
        {
            if (input == null)
            {
                return null;
            }

            // The ampersand must be replaced first. Otherwise the ampersands added by the later
            // replacements would be escaped again, turning "<" into "&amp;lt;".
            string output = input.Replace("&", "&amp;");
            output = output.Replace("<", "&lt;");
            output = output.Replace(">", "&gt;");

            output = output.Replace("\'", "&apos;");
            output = output.Replace("\"", "&quot;");

            return output;
        }

        /// <summary>
        /// Each call returns a new 16-byte array, so a caller may change it without affecting later
        /// calls. Any value without its own case falls through to the final array.
        /// </summary>
        internal static byte[] ConvertStandardPropertySetToByteArray(StandardPropertySet set)
        {
            if (set == StandardPropertySet.Address)
            {
                return new byte[] { 0x04, 0x20, 0x06, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 };
            }
            else if (set == StandardPropertySet.Appointment)
            {
                return new byte[] { 0x02, 0x20, 0x06, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 };
            }
            else if (set == StandardPropertySet.Common)
            {
                return new byte[]{0x08, 0x20, 0x06, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46};
            }
            else if (set == StandardPropertySet.InternetHeaders)
            {
                return new byte[]{0x86, 0x03, 0x02, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46};
            }
            else if (set == StandardPropertySet.PublicStrings)
            {
                return new byte[]{0x29, 0x03, 0x02, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46};
            }
            else if (set == StandardPropertySet.Task)
            {
                return new byte[]{0x03, 0x20, 0x06, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46};
            }
            else 
            {
                return new byte[]{0x28, 0x03, 0x02, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46};
            }
        }

        /// <summary>
        /// The enum's zero value and SystemTime both become Time. Every value without a case,
        /// including every array kind, falls back to String.
        /// </summary>
        internal static Msg.PropertyType ConvertMapiPropertyTypeToMsgPropertyType(MapiPropertyType type)
        {
            if (type == 0
                || type == MapiPropertyType.SystemTime)
            {
                return PropertyType.Time;
            }
            else if (type == MapiPropertyType.Binary)
            {
                return PropertyType.Binary;
            }
            else if (type == MapiPropertyType.Boolean)
            {
                return PropertyType.Boolean;
            }
            else if (type == MapiPropertyType.Clsid)
            {
                return PropertyType.Guid;
            }
            else if (type == MapiPropertyType.Currency)
            {
                return PropertyType.Currency;
            }
            else if (type == MapiPropertyType.Double)
            {
                return PropertyType.Floating64;
            }
            else if (type == MapiPropertyType.Float)
            {
                return PropertyType.Floating32;
            }
            else if (type == MapiPropertyType.Integer)
            {
                return PropertyType.Integer32;
            }
            else if (type == MapiPropertyType.Long)
            {
                return PropertyType.Integer64;
            }
            else if (type == MapiPropertyType.Short)
            {
                return PropertyType.Integer16;
            }
            else
            {
                return PropertyType.String;
            }
        }

		/// <summary>
		/// Lower-cases the text before the first colon and maps it to an item class name. Example:
		/// "contacts:GivenName" gives "Contact", and an unlisted prefix such as "item:Subject"
		/// gives "Item".
		/// </summary>
		internal static string GetUnindexedPropertyPathItemClass(string uri)
		{
			if (uri == null)
			{
				return null;
			}

			int index = uri.IndexOf(":");

			// IndexOf gives -1 when there is no colon and 0 when the colon comes first. Neither
			// leaves a prefix, so null is returned.
			if (index < 1)
			{
				return null;
			}

			string prefix = uri.Substring(0, index);
			prefix = prefix.ToLower();

			if(prefix == "message")
			{
				return "Message";
			}
			else if(prefix == "calendar")
			{
				return "CalendarItem";
			}
			else if(prefix == "contacts")
			{
				return "Contact";
			}
			else if(prefix == "task")
			{
				return "Task";
			}
			else if(prefix == "meeting")
			{
				return "MeetingRequest";
			}
			else if(prefix == "postitem")
			{
				return "PostItem";
			}
			else if (prefix == "distributionlist")
			{
				return "DistributionList";
			}

			return "Item";
		}

		/// <summary>
		/// Uses the same null rules as GetUnindexedPropertyPathItemClass. Only the first colon
		/// splits, so "calendar:Start" gives "Start" and "a:b:c" gives "b:c".
		/// </summary>
		internal static string GetUnindexedPropertyPathLocalName(string uri)
		{
			if (uri == null)
			{
				return null;
			}

			int index = uri.IndexOf(":");

			if (index < 1)
			{
				return null;
			}

			string localName = uri.Substring(index+1);

			return localName;
		}

		/// <summary>
		/// Wraps one t:Entry keyed by index in a t:Contact fragment. For address parts the value
		/// sits in a child element named for the part. Example: City, "Business", "A&amp;B" gives
		/// an Entry holding &lt;t:City&gt;A&amp;amp;B&lt;/t:City&gt;. A null value yields an empty
		/// element, since concatenation treats null as empty, and a URI kind without a case returns
		/// "".
		/// </summary>
		internal static string GetIndexedPropertyXml(IndexedPropertyPathUri uri, string index, string value)
		{
			string xml = "";

			if (uri == IndexedPropertyPathUri.EmailAddress)
			{
				xml += "<t:Contact>";
				xml += "<t:EmailAddresses>";
				xml += "<t:Entry Key=\"" + index + "\">" + EncodeEscapeCharacters(value) + "</t:Entry>";
				xml += "</t:EmailAddresses>";
				xml += "</t:Contact>";
			}
			else if (uri == IndexedPropertyPathUri.PhoneNumber)
			{
				xml += "<t:Contact>";
				xml += "<t:PhoneNumbers>";
				xml += "<t:Entry Key=\"" + index + "\">" + EncodeEscapeCharacters(value) + "</t:Entry>";
				xml += "</t:PhoneNumbers>";
				xml += "</t:Contact>";
			}
			else if (uri == IndexedPropertyPathUri.InstantMessengerAddress)
			{
				xml += "<t:Contact>";
				xml += "<t:ImAddresses>";
				xml += "<t:Entry Key=\"" + index + "\">" + EncodeEscapeCharacters(value) + "</t:Entry>";
				xml += "</t:ImAddresses>";
				xml += "</t:Contact>";
			}
			else if (uri == IndexedPropertyPathUri.Street)
			{
				xml += "<t:Contact>";
				xml += "<t:PhysicalAddresses>";
				xml += "<t:Entry Key=\"" + index + "\"><t:Street>" + EncodeEscapeCharacters(value) + "</t:Street></t:Entry>";
				xml += "</t:PhysicalAddresses>";
				xml += "</t:Contact>";
			}
			else if (uri == IndexedPropertyPathUri.City)
			{
				xml += "<t:Contact>";
				xml += "<t:PhysicalAddresses>";
				xml += "<t:Entry Key=\"" + index + "\"><t:City>" + EncodeEscapeCharacters(value) + "</t:City></t:Entry>";
				xml += "</t:PhysicalAddresses>";
				xml += "</t:Contact>";
			}
			else if (uri == IndexedPropertyPathUri.Country)
			{
				xml += "<t:Contact>";
				xml += "<t:PhysicalAddresses>";
				xml += "<t:Entry Key=\"" + index + "\"><t:CountryOrRegion>" + EncodeEscapeCharacters(value) + "</t:CountryOrRegion></t:Entry>";
				xml += "</t:PhysicalAddresses>";
				xml += "</t:Contact>";
			}
			else if (uri == IndexedPropertyPathUri.PostalCode)
			{
				xml += "<t:Contact>";
				xml += "<t:PhysicalAddresses>";
				xml += "<t:Entry Key=\"" + index + "\"><t:PostalCode>" + EncodeEscapeCharacters(value) + "</t:PostalCode></t:Entry>";
				xml += "</t:PhysicalAddresses>";
				xml += "</t:Contact>";
			}
			else if (uri == IndexedPropertyPathUri.State)
			{
				xml += "<t:Contact>";
				xml += "<t:PhysicalAddresses>";
				xml += "<t:Entry Key=\"" + index + "\"><t:State>" + EncodeEscapeCharacters(value) + "</t:State></t:Entry>";
				xml += "</t:PhysicalAddresses>";
				xml += "</t:Contact>";
			}
			
			return xml;
		}

		internal static byte[] CreateRecipientEntryId(string emailAddress)
		{
			byte[] entryIdStart = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x81, 0x2B, 0x1F, 0xA4, 0xBE, 0xA3, 0x10, 0x19, 0x9D, 0x6E, 0x00, 0xDD, 0x01, 0x0F, 0x54, 0x02, 0x00, 0x00, 0x01, 0x80 };
		
			string addressX500 = emailAddress + "\0" + "SMTP" + "\0" + emailAddress + "\0";
			byte[] addressX500Bin = Encoding.Unicode.GetBytes(addressX500);

			byte[] entryId = new byte[entryIdStart.Length + addressX500Bin.Length];
			Array.Copy(entryIdStart, 0, entryId, 0, entryIdStart.Length);
			Array.Copy(addressX500Bin, 0, entryId, entryIdStart.Length, addressX500Bin.Length);

			return entryId;
		}
        
        /// <summary>
        /// Writes a template block, then each option as two length-prefixed copies joined by a
        /// divider, with a second divider only between options. An end block follows. Then each
        /// option appears again as two length-prefixed copies with a zero byte after every byte.
        /// The result is returned as base64.
        /// </summary>
        internal static string CreateVotingOptions(System.Collections.Generic.IList<String> options)
        {
            string optionDataString = "\x02\x01\x06\0\0\0\0\0\0\0\x05Reply\x08IPM.Note\x07Message\x02RE\x05\0\0\0\0\0\0\0\0\x01\0\0\0\0\0\0\0\x02\0\0\0f\0\0\0\x02\0\0\0\x01\0\0\0\x0CReply to All\x08IPM.Note\x07Message\x02RE\x05\0\0\0\0\0\0\0\0\x01\0\0\0\0\0\0\0\x02\0\0\0g\0\0\0\x03\0\0\0\x02\0\0\0\u0007Forward\x08IPM.Note\x07Message\u0002FW\x05\0\0\0\0\0\0\0\0\x01\0\0\0\0\0\0\0\x02\0\0\0h\0\0\0\x04\0\0\0\x03\0\0\0\x0FReply to Folder\x08IPM.Post\x04Post\0\x05\0\0\0\0\0\0\0\0\x01\0\0\0\0\0\0\0\x02\0\0\0l\0\0\0\x08\0\0\0\x04\0\0\0";
            string optionDataDivider = "\x08IPM.Note\0";
            string optionDataDivider2 = "\0\0\0\0\0\0\0\0\0\x01\0\0\0\x02\0\0\0\x02\0\0\0\x01\0\0\0\xFF\xFF\xFF\xFF\x04\0\0\0";
            string optionDataEnd = "\0\0\0\0\0\0\0\0\0\x01\0\0\0\x02\0\0\0\x02\0\0\0\x02\0\0\0\xFF\xFF\xFF\xFF\x04\x01\x05R\0e\0p\0l\0y\0\x02R\0E\0\x0CR\0e\0p\0l\0y\0 \0t\0o\0 \0A\0l\0l\0\x02R\0E\0\u0007F\0o\0r\0w\0a\0r\0d\0\u0002F\0W\0\x0FR\0e\0p\0l\0y\0 \0t\0o\0 \0F\0o\0l\0d\0e\0r\0\0";

            // All templates and option texts go through Encoding.Default, so the exact bytes
            // depend on the runtime's default encoding.
            byte[] optionDataBin = Encoding.Default.GetBytes(optionDataString);
            byte[] optionDataDividerBin = Encoding.Default.GetBytes(optionDataDivider);
            byte[] optionDataDivider2Bin = Encoding.Default.GetBytes(optionDataDivider2);
            byte[] optionDataEndBin = Encoding.Default.GetBytes(optionDataEnd);

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write(optionDataBin);

            for (int i = 0; i < options.Count; i++)
            {
                byte[] optionStringBin = Encoding.Default.GetBytes(options[i]);

                // The length is written as a single byte, so only its low eight bits survive, and
                // a 300-byte option is prefixed with 44.
                writer.Write((byte)optionStringBin.Length);
                writer.Write(optionStringBin);

                writer.Write(optionDataDividerBin);
                writer.Write((byte)optionStringBin.Length);
                writer.Write(optionStringBin);

                if (i < options.Count - 1)
                {
                    writer.Write(optionDataDivider2Bin);
                }
            }

            writer.Write(optionDataEndBin);

            // Each prefix still counts the option's original bytes, so "Yes" is written as 3, Y 0
            // e 0 s 0, 3, Y 0 e 0 s 0.
            for (int i = 0; i < options.Count; i++)
            {
                byte[] optionStringBin = Encoding.Default.GetBytes(options[i]);

                writer.Write((byte)optionStringBin.Length);
     
                for (int j = 0; j < optionStringBin.Length; j++)
                {
                    writer.Write(optionStringBin[j]);
                    writer.Write((byte)0);
                }

                writer.Write((byte)optionStringBin.Length);

                for (int j = 0; j < optionStringBin.Length; j++)
                {
                    writer.Write(optionStringBin[j]);
                    writer.Write((byte)0);
                }
            }

            // GetBuffer returns the stream's internal buffer, which can be longer than the data,
            // so only stream.Length bytes are copied.
            byte[] optionData = new byte[stream.Length];
            Array.Copy(stream.GetBuffer(), 0, optionData, 0, optionData.Length);

            // Byte 2 becomes the option count plus 4. Two options give 6, and an empty list gives
            // 4.
            optionData[2] = (byte)(options.Count + 4);

            string optionBase64 = Convert.ToBase64String(optionData, 0, optionData.Length);

            return optionBase64;
        }

        /// <summary>
        /// Reads a 16-byte header of four little-endian words: a size, the raw output size, a kind
        /// code, and a fourth word that is read and ignored. One code means the data is stored as
        /// is and the other means a compressed token stream. Any other code, a null array or one
        /// under 16 bytes throws ArgumentException.
        /// </summary>
        internal static byte[] DecompressRtfBody(byte[] rtfCompressed)
        {
            string preBuf = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\\colortbl\\red0\\green0\\blue0\n\r\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";
            byte[] preBufBytes = Encoding.ASCII.GetBytes(preBuf);
            byte[] body;
            int offset = 0;
            int pos = 0;

            if (rtfCompressed == null || rtfCompressed.Length < 16)
            {
                throw new ArgumentException("Invalid PR_RTF_COMPRESSION header");
            }

            int compSize = (int)ReadUInt32(rtfCompressed, offset);
            offset = offset + 4;
            
            int rawSize = (int)ReadUInt32(rtfCompressed, offset);
            offset = offset + 4;
            
            int compType = (int)ReadUInt32(rtfCompressed, offset);
            offset = offset + 4;
            
            ReadUInt32(rtfCompressed, offset);
            offset = offset + 4;
            
            // The size field must equal the array length minus its own four bytes, so a 100-byte
            // array must carry 96.
            if (compSize != rtfCompressed.Length - 4)
            {
                throw new ArgumentException("Invalid PR_RTF_COMPRESSION size.");
            }

            if (compType == 0x414C454D)
            {
                body = new byte[rawSize];
                Array.Copy(rtfCompressed, offset, body, pos, rawSize);
            }
            else if (compType == 0x75465A4C)
            {
                // The output is primed with preBuf so early back-references can point into it.
                // Decoding starts after it, and the prefix is cut off at the end.
                body = new byte[preBufBytes.Length + rawSize];
                Array.Copy(preBufBytes, 0, body, 0, preBufBytes.Length);
                pos = preBufBytes.Length;

                int flagCount = 0;
                int flags = 0;

                while (pos < body.Length)
                {
                    // A fresh flag byte is read before every eighth token and shifted right after
                    // each one. Its bits, lowest first, mark each token as a literal byte (0) or a
                    // two-byte back-reference (1).
                    flags = (flagCount++ % 8 == 0)
                                ? ReadUInt8(rtfCompressed, offset++)
                                : flags >> 1;

                    if ((flags & 1) == 1)
                    {
                        int lo = ReadUInt8(rtfCompressed, offset++);
                        int hi = ReadUInt8(rtfCompressed, offset++);
                        
                        // The offset takes 12 bits from the first byte and the high nibble of the
                        // second. The length is the low nibble plus 2, giving 2 to 17. Example: lo
                        // 0x12, hi 0x34 gives offset 0x123 and length 6.
                        int offs = (lo << 4) | (hi >> 4);
                        int len = (hi & 0xf) + 2;

                        // The offset is placed in the current 4096-byte window and moved back one
                        // window unless it lies behind pos. At pos 5000, offset 100 gives 4196,
                        // while offset 1000 gives 5096, which becomes 1000.
                        offs = (pos / 4096) * 4096 + offs;

                        if (offs >= pos)
                            offs -= 4096;

                        int end = offs + len;

                        // Copying one byte at a time lets a reference overlap the bytes it is
                        // producing, which repeats them.
                        while (offs < end)
                        {
                            body[pos++] = body[offs++];
                        }
                    }
                    else
                    {
                        body[pos++] = rtfCompressed[offset++];
                    }
                }

                rtfCompressed = body;

                body = new byte[rawSize];
                Array.Copy(rtfCompressed, preBufBytes.Length, body, 0, rawSize);
            }
            else
            {
                throw new ArgumentException("Wrong magic number.");
            }

            return body;
        }        
        
        private static int ReadUInt8(byte[] buf, int offset)
        {
            return buf[offset] & 0xFF;
        }
        
        private static int ReadUInt16(int b1, int b2)
        {
            return ((b1 & 0xFF) | ((b2 & 0xFF) << 8)) & 0xFFFF;
        }
        
        /// <summary>
        /// Reads four bytes as a little-endian unsigned value, so 01 02 03 04 gives 0x04030201. The
        /// mask applies only to the shifted top byte, the one term that can be negative, which
        /// keeps the result between 0 and 0xFFFFFFFF.
        /// </summary>
        private static long ReadUInt32(byte[] buf, int offset)
        {
            return (buf[offset] & 0xFF) |
                    (buf[offset + 1] & 0xFF) << 8 |
                    (buf[offset + 2] & 0xFF) << 16 |
                    (buf[offset + 3] & 0xFF) << 24 & 0xFFFFFFFF;
        }
	}
}
