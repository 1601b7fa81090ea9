using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a property.
	/// </summary>
	public class Property
	{
		internal PropertyPath propertyPath = null;
		internal string value = null;
		/// <summary>
		/// Set when value already holds base64 or XML built from an object; ToUpdateItem then
		/// writes it without escaping.
		/// </summary>
		internal bool hasObjectValue = false;
		/// <summary>
		/// Starts as an empty list; when value is also set, value takes precedence in ToString and
		/// ToUpdateItem.
		/// </summary>
		internal IList<string> values = new List<string>();

		/// <summary>
		/// Initializes a new instance of the Property class.
		/// </summary>
		public Property()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		public Property(PropertyPath propertyPath)
		{
			this.propertyPath = propertyPath;
		}

		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="value">The value of the property.</param>
		public Property(PropertyPath propertyPath, string value)
		{
			this.propertyPath = propertyPath;
			this.value = value;
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="value">The value of the property.</param>
		public Property(PropertyPath propertyPath, long value)
		{
			this.propertyPath = propertyPath;
			this.value = value.ToString();
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="value">The value of the property.</param>
		public Property(PropertyPath propertyPath, double value)
		{
			this.propertyPath = propertyPath;
			// Invariant culture keeps '.' as the decimal separator, so 1.5 is written as "1.5" in
			// any locale.
			this.value = value.ToString(CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="value">The value of the property.</param>
		public Property(PropertyPath propertyPath, bool value)
		{
			this.propertyPath = propertyPath;
			// Lower-cased to "true" or "false", the XML boolean spelling.
			this.value = value.ToString().ToLower();
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="value">The value of the property.</param>
		public Property(PropertyPath propertyPath, byte[] value)
		{
			// Unlike the other overloads, a null array throws here.
			if(value == null)
			{
				throw new ArgumentNullException("value");
			}

			this.propertyPath = propertyPath;
			this.value = Convert.ToBase64String(value, 0, value.Length);
			hasObjectValue = true;
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="value">The value of the property.</param>
		public Property(PropertyPath propertyPath, DateTime value)
		{
			this.propertyPath = propertyPath;
			// Converted to UTC before formatting; a local 10:00 at UTC+2 is written as
			// "...T08:00:00.000Z". An unspecified Kind is treated as local time.
			this.value = value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="value">The value of the proeprty.</param>
		public Property(PropertyPath propertyPath, object value)
		{
			this.propertyPath = propertyPath;

			// Known enums are mapped to their schema strings and leave hasObjectValue false, so
			// the text is still escaped when written.
			if(value is Priority)
			{
				this.value = EnumUtil.ParsePriority((Priority)value);
			}
			else if(value is FlagIcon)
			{
				this.value = EnumUtil.ParseFlagIcon((FlagIcon)value);
			}
			else if(value is FlagStatus)
			{
				this.value = EnumUtil.ParseFlagStatus((FlagStatus)value);
			}
			else if(value is LegacyFreeBusy)
			{
				this.value = EnumUtil.ParseLegacyFreeBusy((LegacyFreeBusy)value);
			}
			else if(value is MeetingStatus)
			{
				this.value = EnumUtil.ParseMeetingStatus((MeetingStatus)value);
			}
			else if(value is NoteColor)
			{
				this.value = EnumUtil.ParseNoteColor((NoteColor)value);
			}
			else if(value is ResponseStatus)
			{
				this.value = EnumUtil.ParseResponseStatus((ResponseStatus)value);
			}
			else if(value is Gender)
			{
				this.value = EnumUtil.ParseGender((Gender)value);
			}
			else if(value is Sensitivity)
			{
				this.value = EnumUtil.ParseSensitivity((Sensitivity)value);
			}
			else if(value is TaskStatus)
			{
				this.value =  EnumUtil.ParseTaskStatus((TaskStatus)value);
			}
			else if(value is BusyStatus)
			{
				this.value =  EnumUtil.ParseBusyStatus((BusyStatus)value);
			}			
			else if(value is FileAsMapping)
			{
				this.value =  EnumUtil.ParseFileAsMapping((FileAsMapping)value);
			}
			else if(value is Importance)
			{
				this.value =  EnumUtil.ParseImportance((Importance)value);
			}
			else if(value != null)
			{
				// Only these path and type pairs produce ready-made XML; any other object falls
				// back to its ToString text, which is XML only for this library's own types.
				if(propertyPath == AppointmentPropertyPath.StartTimeZone && value is TimeZoneDefinition)
				{
					TimeZoneDefinition timeZoneDefinition = (TimeZoneDefinition)value;
					this.value = timeZoneDefinition.ToXml("StartTimeZone");
				}
				else if(propertyPath == AppointmentPropertyPath.EndTimeZone && value is TimeZoneDefinition)
				{
					TimeZoneDefinition timeZoneDefinition = (TimeZoneDefinition)value;
					this.value = timeZoneDefinition.ToXml("EndTimeZone");
				}
				else if(propertyPath == DistributionListPropertyPath.Members && value is DistributionListMember)
				{
					DistributionListMember distributionListMember = (DistributionListMember)value;
					this.value = distributionListMember.ToXml();
				}
				else if(propertyPath == ItemPropertyPath.Flag && value is Flag)
				{
					Flag flag = (Flag)value;
					this.value = flag.ToXml();
				}
				else
				{
					this.value = value.ToString();
				}

				// A null object leaves value null and hasObjectValue false. Text of any other type
				// (a string, a number, a Uri) is plain and stays escaped when written.
				hasObjectValue = value.GetType().Assembly == typeof(Property).Assembly;
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the Property class with the specified property path and values.
		/// </summary>
		/// <param name="propertyPath">The path of the property.</param>
		/// <param name="values">The values of the indexed property.</param>
		public Property(PropertyPath propertyPath, IList<string> values)
		{
			this.propertyPath = propertyPath;
			// The list is stored as given, so later changes to the caller's list show here.
			this.values = values;
		}

		/// <summary>
		/// Writes the path, then either the single value or the list; null entries in the list are
		/// skipped.
		/// </summary>
		public override string ToString()
		{
			string xml = "";

			if(propertyPath != null)
			{
				xml += propertyPath.ToString();
			}
			
			if(value != null)
			{
				xml += "<t:Value>" + Util.EncodeEscapeCharacters(value) + "</t:Value>";
			}
			else if(values != null)
			{
				xml += "<t:Values>";

				for(int i = 0; i < values.Count; i++)
				{
					if(values[i] != null)
					{
						xml += "<t:Value>" + Util.EncodeEscapeCharacters(values[i]) + "</t:Value>";
					}
				}
				
				xml += "</t:Values>";
			}
			
			return xml;
		}

		internal virtual string ToUpdateItem()
		{
			string xml = "";

			// Branch order matters: a single value wins over the values list.
			if(value != null && propertyPath is UnindexedPropertyPath)
			{
				UnindexedPropertyPath unindexedPropertyPath = (UnindexedPropertyPath)propertyPath;
				xml += unindexedPropertyPath.ToString();
				
				string propertyTag = Util.GetUnindexedPropertyPathItemClass(unindexedPropertyPath.Uri);
				string propertyTagName = Util.GetUnindexedPropertyPathLocalName(unindexedPropertyPath.Uri);

				xml += "<t:" + propertyTag + ">";
				
				// These paths already hold complete XML, so it goes straight inside the item class
				// element without its own name tag.
				if(hasObjectValue && (propertyPath == ItemPropertyPath.Body || propertyPath == AppointmentPropertyPath.MeetingTimeZone || propertyPath == AppointmentPropertyPath.Recurrence
					|| propertyPath == AppointmentPropertyPath.StartTimeZone || propertyPath == AppointmentPropertyPath.EndTimeZone || propertyPath == ItemPropertyPath.Flag))
				{
					xml += value;
				}
				else if(hasObjectValue)
				{
					// Other object values are base64 or XML from this library's objects and are
					// written without escaping.
					xml += "<t:" + propertyTagName + ">" + value + "</t:" + propertyTagName + ">";
				}
				else
				{
					xml += "<t:" + propertyTagName + ">" + Util.EncodeEscapeCharacters(value) + "</t:" + propertyTagName + ">";
				}
				
				xml += "</t:" + propertyTag + ">";
				
			}
			else if(values.Count > 0 && propertyPath is UnindexedPropertyPath)
			{
				UnindexedPropertyPath unindexedPropertyPath = (UnindexedPropertyPath)propertyPath;
				xml += unindexedPropertyPath.ToString();

				string propertyTag = Util.GetUnindexedPropertyPathItemClass(unindexedPropertyPath.Uri);
				string propertyArrayTagName = Util.GetUnindexedPropertyPathLocalName(unindexedPropertyPath.Uri);

				xml += "<t:" + propertyTag + ">";

				xml += "<t:" + propertyArrayTagName + ">";

				// Each entry becomes a t:String element inside the array element.
				for(int i = 0; i < values.Count; i++)
				{
					xml += "<t:String>" + Util.EncodeEscapeCharacters(values[i]) + "</t:String>";
				}

				xml += "</t:" + propertyArrayTagName + ">";
				xml += "</t:" + propertyTag + ">";
			}
			else if(value != null && propertyPath is IndexedPropertyPath)
			{
				IndexedPropertyPath indexedPropertyPath = (IndexedPropertyPath)propertyPath;
				xml += indexedPropertyPath.ToString();

				string propertyXml = Util.GetIndexedPropertyXml(indexedPropertyPath.Uri, indexedPropertyPath.Index, value);

				xml += propertyXml;
			}
			else if(propertyPath is ExtendedPropertyPath)
			{
				// Wraps the raw bytes in a 16-byte header of two lengths, a fixed marker and a
				// CRC, then re-encodes base64. For 100 bytes the fields are 112 and 100 and the
				// result is 116 bytes. value is overwritten, so calling again wraps it again.
				if(hasObjectValue && value != null && propertyPath == MapiPropertyTag.PR_RTF_COMPRESSED)
				{
					byte[] rawdata = Convert.FromBase64String(value);
					byte[] rtfdata = rawdata;
					MemoryStream ms = new MemoryStream(rtfdata.Length);

					try
					{
						BinaryWriter writer = new BinaryWriter(ms);

						writer.Write((uint)(rtfdata.Length + 12));
						writer.Write((uint)rtfdata.Length);

						writer.Write((uint)1095517517);

						Crc crccodec = new Crc();
						crccodec.Update(rtfdata, 0, rtfdata.Length);
						writer.Write(crccodec.Value);
						
						writer.Write(rtfdata);

						byte[] compressedData = new byte[ms.Length];
						// GetBuffer can be longer than the written data, so only ms.Length bytes
						// are copied.
						Array.Copy(ms.GetBuffer(), 0, compressedData, 0, compressedData.Length);
						string compressedValue = Convert.ToBase64String(compressedData, 0, compressedData.Length);
						value = compressedValue;
					}
					finally
					{
						if(ms != null)
						{
							ms.Dispose();
						}
					}
				}

				if(propertyPath != null)
				{
					xml += propertyPath.ToString();
				}

				xml += "<t:Item>";
				xml += "<t:ExtendedProperty>";
				// ToString writes the path and value again inside the ExtendedProperty element.
				xml += ToString();
				xml += "</t:ExtendedProperty>";	
				xml += "</t:Item>";					
			}

			return xml;
		}

		internal virtual string ToUpdateFolder()
		{
			string xml = "";
			
			if(value != null && propertyPath is UnindexedPropertyPath)
			{
				UnindexedPropertyPath unindexedPropertyPath = (UnindexedPropertyPath)propertyPath;
				xml += unindexedPropertyPath.ToString();

				string propertyTagName = Util.GetUnindexedPropertyPathLocalName(unindexedPropertyPath.Uri);

				// A permission set without "CalendarPermissions" goes in a Folder element; one
				// containing it goes in CalendarFolder.
				if(value.IndexOf("CalendarPermissions") == -1 && hasObjectValue && unindexedPropertyPath == FolderPropertyPath.PermissionSet)
				{
					xml += "<t:Folder>";
					xml += value;
					xml += "</t:Folder>";
				}
				else if(value.IndexOf("CalendarPermissions") == -1 && unindexedPropertyPath == FolderPropertyPath.PermissionSet)
				{
					xml += "<t:Folder>";
					xml += "<t:" + propertyTagName + ">" + Util.EncodeEscapeCharacters(value) + "</t:" + propertyTagName + ">";
					xml += "</t:Folder>";
				}
				else if(hasObjectValue && unindexedPropertyPath == FolderPropertyPath.PermissionSet)
				{
				 	xml += "<t:CalendarFolder>";
					xml += value;		
				 	xml += "</t:CalendarFolder>";	
				}
				else
				{
					xml += "<t:Folder>";
					xml += "<t:" + propertyTagName + ">" + Util.EncodeEscapeCharacters(value) + "</t:" + propertyTagName + ">";
					xml += "</t:Folder>";
				}				
			}
			else if(propertyPath is ExtendedPropertyPath)
			{
				xml += propertyPath.ToString();

				xml += "<t:Folder>";
				xml += "<t:ExtendedProperty>";
				xml += ToString();
				xml += "</t:ExtendedProperty>";	
				xml += "</t:Folder>";					
			}

			return xml;			
		}

		/// <summary>
		/// The path of the property.
		/// </summary>
		public PropertyPath PropertyPath
		{
			get
			{
				return propertyPath;
			}

			set
			{
				propertyPath = value;
			}
		}
		
		/// <summary>
		/// The value of the property.
		/// </summary>
		public string Value
		{
			get
			{
				return this.value;
			}

			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// The values of the indexed property.
		/// </summary>
		public IList<string> Values
		{
			get
			{
				return values;
			}
		}

	}
}
