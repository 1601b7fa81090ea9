using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a note message object.
	/// </summary>
	public class Note : Item
	{
		/// <summary>
		/// Constructs a new instance of the Note class.
		/// </summary>
	
		public Note()
		{
			// The item class marks this item as a sticky note on the server.
			ItemClass = "IPM.StickyNote";
		}

		/// <summary>
		/// Constructs a new instance of the Note class.
		/// </summary>
		/// <param name="subject">String value. Specifies the subject of this sticky note.</param>
		public Note(string subject) : this()
		{
			this.subject = subject;
		}

		/// <summary>
		/// Constructs a new instance of the Note class.
		/// </summary>
		/// <param name="mimeContent">MimeContent object. Specifies the content of the sticky note in Multipurpose Internet Mail Extensions (MIME) format.</param>
		public Note(MimeContent mimeContent)
		{
			// This constructor does not chain to the default one, so ItemClass is not set here.
			this.mimeContent = mimeContent;
		}

		/// <summary>
		/// Copies the fields of a generic Item; the references are shared, not cloned, so lists
		/// such as attachments and categories are the same objects.
		/// </summary>
		internal Note(Item item)
		{
			this.attachments = item.attachments;
			this.body = item.body;
			this.categories = item.categories;
			this.createdTime = item.createdTime;
			this.culture = item.culture;
			this.displayName = item.displayName;
			this.effectiveRights = item.effectiveRights;
			this.entryId = item.entryId;
			this.extendedProperties = item.extendedProperties;
			this.hasAttachments = item.hasAttachments;
			this.itemId = item.itemId;
			this.importance = item.importance;
			this.itemClass = item.itemClass;
			this.lastModifierName = item.lastModifierName;
			this.lastModifiedTime = item.lastModifiedTime;
			this.searchKey = item.searchKey;
			this.bodyHtmlText = item.bodyHtmlText;
			this.bodyPlainText = item.bodyPlainText;
			this.mimeContent = item.mimeContent;
			this.noteColor = item.noteColor;
			this.noteHeight = item.noteHeight;
			this.noteLeft = item.noteLeft;
			this.noteTop = item.noteTop;
			this.noteWidth = item.noteWidth;
			this.noteContacts = item.noteContacts;
			this.noteIconColor = item.noteIconColor;
			this.parentId = item.parentId;
			this.sensitivity = item.sensitivity;
			this.size = item.size;
			this.subject = item.subject;
			this.isAssociated = item.isAssociated;
			this.webClientEditFormQueryString = item.webClientEditFormQueryString;
			this.webClientReadFormQueryString = item.webClientReadFormQueryString;
			this.conversationId = item.conversationId;
			this.storeEntryId = item.storeEntryId;
			this.uniqueBody = item.uniqueBody;
			this.comment = item.comment;
		}


		internal override string ToCreateXml()
		{
			string xml = "<t:Item>";

			// Fields are emitted in a fixed order, which the schema for an item requires;
			// reordering the blocks can make the request invalid.
			if(mimeContent != null)
			{
				xml += mimeContent.ToXml();
			}

			if(itemClass != null)
			{
				xml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
			}

			if(subject != null)
			{
				xml += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
			}

			// Enum values of None are treated as "not set" and produce no element.
			if(sensitivity != Independentsoft.Exchange.Sensitivity.None)
			{
				xml += "<t:Sensitivity>" +EnumUtil.ParseSensitivity(sensitivity)+ "</t:Sensitivity>";
			}

			if(body != null)
			{
				xml += body.ToXml();
			}

			if(categories.Count > 0)
			{
				xml += "<t:Categories>";
				for(int i = 0; i < categories.Count; i++)
				{
					if(categories[i] != null)
					{
						xml += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
					}
				}
				xml += "</t:Categories>";
			}

			if(importance != Independentsoft.Exchange.Importance.None)
			{
				xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
			}
            
            // The display name and comment are sent as MAPI extended properties rather than as
            // schema elements.
            if(displayName != null)
            {
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
      
                xml += extendedProperty.ToString();
            }

			if(comment != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
      
                xml += extendedProperty.ToString();
			}

			// Only positive sizes and positions are written, so a note at left or top 0 sends no
			// coordinate at all.
			if(noteWidth > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(NotePropertyPath.Width, noteWidth);
      
                xml += extendedProperty.ToString();
			}

			if(noteHeight > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(NotePropertyPath.Height, noteHeight);
      
                xml += extendedProperty.ToString();
			}

			if(noteLeft > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(NotePropertyPath.Left, noteLeft);
      
                xml += extendedProperty.ToString();
			}

			if(noteTop > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(NotePropertyPath.Top, noteTop);
      
                xml += extendedProperty.ToString();
			}

			if(noteColor != NoteColor.None)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(NotePropertyPath.Color, EnumUtil.ParseNoteColor(noteColor));
      
                xml += extendedProperty.ToString();
			}
			
			if(noteContacts.Count > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(NotePropertyPath.Contacts, noteContacts);
      
                xml += extendedProperty.ToString();
			}

			// The icon colour is stored in PR_ACTION as the colour code plus 768; for example a
			// code of 3 gives 771.
			if(noteIconColor != NoteColor.None)
			{
				// int.Parse requires ParseNoteColor to return a numeric string.
				int value = int.Parse(EnumUtil.ParseNoteColor(noteIconColor)) + 768;

				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_ACTION, value);
      
                xml += extendedProperty.ToString();
			}

			// User-supplied extended properties follow the built-in ones.
			for(int i = 0; i < extendedProperties.Count; i++)
			{
				xml += extendedProperties[i].ToString();
			}

			if(flag != null)
			{
				xml += flag.ToXml();
			}

			if(retentionTag != null)
			{
				xml += retentionTag.ToXml("PolicyTag");
			}
			
			if(archiveTag != null)
			{
				xml += archiveTag.ToXml("ArchiveTag");
			}

			// MinValue means no retention date, so the element is omitted.
			if(retentionDate.CompareTo(DateTime.MinValue) > 0)
			{
				xml += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
			}

			xml += "</t:Item>";

			return xml;
		}

		/// <summary>
		/// Returns this note content.
		/// </summary>
		/// <returns>Returns the subject of this note.</returns>

		public override string ToString()
		{
			if(subject != null)
			{
				return subject;
			}

			return base.ToString();
		}

		/// <summary>
		/// Represents the width of this note. The width is specified in display pixels.
		/// </summary>

		public int Width
		{
			get
			{
				return noteWidth;
			}
			set
			{
				noteWidth = value;
			}
		}

		/// <summary>
		/// Represents the height of this note. The height is specified in display pixels.
		/// </summary>

		public int Height
		{
			get
			{
				return noteHeight;
			}
			set
			{
				noteHeight = value;
			}
		}

		/// <summary>
		/// Represents the left coordinate of this note.
		/// </summary>

		public int Left
		{
			get
			{
				return noteLeft;
			}
			set
			{
				noteLeft = value;
			}
		}

		/// <summary>
		/// Represents the top coordinate of this note.
		/// </summary>

		public int Top
		{
			get
			{
				return noteTop;
			}
			set
			{
				noteTop = value;
			}
		}

		/// <summary>
		/// Represents the color of this note.
		/// </summary>

		public NoteColor Color
		{
			get
			{
				return noteColor;
			}
			set
			{
				noteColor = value;
			}
		}

		/// <summary>
		/// Represents the list of contacts for this note.
		/// </summary>

		public IList<string> Contacts
		{
			get
			{
				return noteContacts;
			}
		}

		/// <summary>
		/// Represents the suggested icon color for this note.
		/// </summary>

		public NoteColor IconColor
		{
			get
			{
				return noteIconColor;
			}
			set
			{
				noteIconColor = value;
			}
		}
	}
}
