using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Categories help to organize items. The Master Category List contains the categories that are defined in Microsoft® Office Outlook'2007 or Microsoft® Office Outlook Web Access.
	/// </summary>
	public class Category
	{
		/// <summary>
		/// Every field keeps its type default until a constructor, a setter or Parse assigns it, so
		/// an unparsed date stays DateTime.MinValue and counts stay 0.
		/// </summary>
		string name;
		/// <summary>
		/// Color and shortcut start as None, and Parse only replaces them when the matching
		/// attribute is present and non-empty.
		/// </summary>
		CategoryColor color = CategoryColor.None;
		KeyboardShortcut keyboardShortcut = KeyboardShortcut.None;
		int usageCount;
		DateTime lastTimeUsedNotes;
		DateTime lastTimeUsedJournal;
		DateTime lastTimeUsedContacts;
		DateTime lastTimeUsedTasks;
		DateTime lastTimeUsedCalendar;
		DateTime lastTimeUsedMail;
		DateTime lastTimeUsed;
		int lastSessionUsed;
		string guid;
		bool renameOnFirstUse;

		/// <summary>
		/// Initializes a new instance of the Category class.
		/// </summary>
		public Category()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Category class.
		/// </summary>
		/// <param name="name">Category name</param>
		public Category(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Initializes a new instance of the Category class.
		/// </summary>
		/// <param name="name">Category name</param>
		/// <param name="color">Category color</param>
		public Category(string name, CategoryColor color)
		{
			this.name = name;
			this.color = color;
		}

		/// <summary>
		/// Initializes a new instance of the Category class.
		/// </summary>
		/// <param name="name">Category name</param>
		/// <param name="color">Category color</param>
		/// <param name="keyboardShortcut">Category keyboardShortcut</param>
		public Category(string name, CategoryColor color, KeyboardShortcut keyboardShortcut)
		{
			this.name = name;
			this.color = color;
			this.keyboardShortcut = keyboardShortcut;
		}

		/// <summary>
		/// Expects the reader positioned on a category start element, because Parse reads only
		/// attributes and never advances the reader.
		/// </summary>
		internal Category(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Category name.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Color of the category.
		/// </summary>
		public CategoryColor Color
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// Specifies the default keyboard shortcut for the category. A valid keyboard shortcut is a letter between A and Z.
		/// </summary>
		public KeyboardShortcut KeyboardShortcut
		{
			get { return keyboardShortcut; }
			set { keyboardShortcut = value; }
		}
	
		/// <summary>
		/// Specifies the cumulative number of times that category is used. The UsageCount attribute is incremented only if client application sets it and only when a category is referenced by an item.
		/// </summary>
		public int UsageCount
		{
			get { return usageCount; }
			set { usageCount = value; }
		}

		/// <summary>
		/// Specifies the last time the category is used to tag a note.
		/// </summary>
		public DateTime LastTimeUsedNotes
		{
			get { return lastTimeUsedNotes; }
			set { lastTimeUsedNotes = value; }
		}

		/// <summary>
		/// Specifies the last time the category is used to tag a journal entry.
		/// </summary>
		public DateTime LastTimeUsedJournal
		{
			get { return lastTimeUsedJournal; }
			set { lastTimeUsedJournal = value; }
		}

		/// <summary>
		/// Specifies the last time the category is used to tag a contact.
		/// </summary>
		public DateTime LastTimeUsedContacts
		{
			get { return lastTimeUsedContacts; }
			set { lastTimeUsedContacts = value; }
		}

		/// <summary>
		/// Specifies the last time the category is used to tag a task or a to-do item.
		/// </summary>
		public DateTime LastTimeUsedTasks
		{
			get { return lastTimeUsedTasks; }
			set { lastTimeUsedTasks = value; }
		}

		/// <summary>
		/// Specifies the last time the category is used to tag an appointment or meeting.
		/// </summary>
		public DateTime LastTimeUsedCalendar
		{
			get { return lastTimeUsedCalendar; }
			set { lastTimeUsedCalendar = value; }
		}

		/// <summary>
		/// Specifies the last time the category is used to tag an e-mail message.
		/// </summary>
		public DateTime LastTimeUsedMail
		{
			get { return lastTimeUsedMail; }
			set { lastTimeUsedMail = value; }
		}

		/// <summary>
		/// Specifies the last time the category is used to tag an Outlook item (appointment, meeting, task, contact, note, post, or e-mail message).
		/// </summary>
		public DateTime LastTimeUsed
		{
			get { return lastTimeUsed; }
			set { lastTimeUsed = value; }
		}

		/// <summary>
		/// Specifies the last session number that the category is assigned to an Outlook item.
		/// </summary>
		public int LastSessionUsed
		{
			get { return lastSessionUsed; }
			set { lastSessionUsed = value; }
		}

		/// <summary>
		/// Specifies the globally unique identifier (GUID) for the category.
		/// </summary>
		public string Guid
		{
			get { return guid; }
			set { guid = value; }
		}

		/// <summary>
		/// Specifies if a newly created category is in renaming mode so the user can immediately type in a new category name. 
		/// </summary>
		public bool RenameOnFirstUse
		{
			get { return renameOnFirstUse; }
			set { renameOnFirstUse = value; }
		}

		/// <summary>
		/// Reads every value from attributes of the current element. A missing or empty attribute
		/// leaves the field at its prior value, which for a new instance is the type default.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			// GetAttribute returns null for an absent attribute, so name and guid can be null
			// after parsing, and ToXml then omits them.
			name = reader.GetAttribute("name");
			guid = reader.GetAttribute("guid");
			string colorAttribute = reader.GetAttribute("color");
			string keyboardShortcutAttribute = reader.GetAttribute("keyboardShortcut");
			string usageCountAttribute = reader.GetAttribute("usageCount");
			string lastTimeUsedNotesAttribute = reader.GetAttribute("lastTimeUsedNotes");
			string lastTimeUsedJournalAttribute = reader.GetAttribute("lastTimeUsedJournal");
			string lastTimeUsedContactsAttribute = reader.GetAttribute("lastTimeUsedContacts");
			string lastTimeUsedTasksAttribute = reader.GetAttribute("lastTimeUsedTasks");
			string lastTimeUsedCalendarAttribute = reader.GetAttribute("lastTimeUsedCalendar");
			string lastTimeUsedMailAttribute = reader.GetAttribute("lastTimeUsedMail");
			string lastTimeUsedAttribute = reader.GetAttribute("lastTimeUsed");
			string lastSessionUsedAttribute = reader.GetAttribute("lastSessionUsed");
			string renameOnFirstUseAttribute = reader.GetAttribute("renameOnFirstUse");

			if(colorAttribute != null && colorAttribute.Length > 0)
			{
				color = EnumUtil.ParseCategoryColor(colorAttribute);
			}

			if(keyboardShortcutAttribute != null && keyboardShortcutAttribute.Length > 0)
			{
				keyboardShortcut = EnumUtil.ParseKeyboardShortcut(keyboardShortcutAttribute);
			}

			if(usageCountAttribute != null && usageCountAttribute.Length > 0)
			{
				// int.Parse throws on non-numeric text or on values beyond the Int32 range, which
				// aborts the whole category list read.
				usageCount = int.Parse(usageCountAttribute);
			}

			if(lastTimeUsedNotesAttribute != null && lastTimeUsedNotesAttribute.Length > 0)
			{
				lastTimeUsedNotes = Util.ParseDateTime(lastTimeUsedNotesAttribute);
			}

			if(lastTimeUsedJournalAttribute != null && lastTimeUsedJournalAttribute.Length > 0)
			{
				lastTimeUsedJournal = Util.ParseDateTime(lastTimeUsedJournalAttribute);
			}

			if(lastTimeUsedContactsAttribute != null && lastTimeUsedContactsAttribute.Length > 0)
			{
				lastTimeUsedContacts = Util.ParseDateTime(lastTimeUsedContactsAttribute);
			}
	 
			if(lastTimeUsedTasksAttribute != null && lastTimeUsedTasksAttribute.Length > 0)
			{
				lastTimeUsedTasks = Util.ParseDateTime(lastTimeUsedTasksAttribute);
			}

			if(lastTimeUsedCalendarAttribute != null && lastTimeUsedCalendarAttribute.Length > 0)
			{
				lastTimeUsedCalendar = Util.ParseDateTime(lastTimeUsedCalendarAttribute);
			}
	 
			if(lastTimeUsedMailAttribute != null && lastTimeUsedMailAttribute.Length > 0)
			{
				lastTimeUsedMail = Util.ParseDateTime(lastTimeUsedMailAttribute);
			}

			if(lastTimeUsedAttribute != null && lastTimeUsedAttribute.Length > 0)
			{
				lastTimeUsed = Util.ParseDateTime(lastTimeUsedAttribute);
			}

			if (lastSessionUsedAttribute != null && lastSessionUsedAttribute.Length > 0)
			{
				lastSessionUsed = int.Parse(lastSessionUsedAttribute);
			}

			if (renameOnFirstUseAttribute != null && renameOnFirstUseAttribute.Length > 0)
			{
				// Only the exact text "1" sets the flag. "true", "0" or anything else leaves it
				// false, which matches ToXml writing only "1".
				if (renameOnFirstUseAttribute == "1")
				{
					renameOnFirstUse = true;
				}
			}
		}

		/// <summary>
		/// Builds a self-closing category element as a string. The opening literal already ends in
		/// a space and each attribute adds another, so two spaces follow the element name; XML
		/// allows that.
		/// </summary>
		internal string ToXml()
		{
			string xml = "<category ";

			// Name is written only when set, while color, keyboardShortcut, usageCount and
			// lastSessionUsed are always written, even at their defaults.
			if (name != null)
			{
				// Escaping keeps quotes, ampersands and angle brackets in the name from breaking
				// the attribute value.
				xml = xml + " name=\"" + Util.EncodeEscapeCharacters(name) + "\"";
			}

            xml = xml + " color=\"" + EnumUtil.ParseCategoryColor(color) + "\"";

            xml = xml + " keyboardShortcut=\"" + EnumUtil.ParseKeyboardShortcut(keyboardShortcut) + "\"";

			xml = xml + " usageCount=\"" + usageCount + "\"";
			
			// A date is written only when later than 2 January 1601, so an unset DateTime.MinValue
			// is dropped instead of being sent as year 0001. A date of exactly 1601-01-02 is
			// dropped as well.
			if(lastTimeUsedNotes.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				// Converted to UTC with an invariant culture and millisecond precision, for
				// example "2010-03-05T14:07:09.120Z". For a value whose Kind is Unspecified,
				// ToUniversalTime treats it as local time.
				xml = xml + " lastTimeUsedNotes=\"" + lastTimeUsedNotes.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}

			if(lastTimeUsedJournal.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				xml = xml + " lastTimeUsedJournal=\"" + lastTimeUsedJournal.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}

			if(lastTimeUsedContacts.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				xml = xml + " lastTimeUsedContacts=\"" + lastTimeUsedContacts.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}
	 
			if(lastTimeUsedTasks.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				xml = xml + " lastTimeUsedTasks=\"" + lastTimeUsedTasks.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}

			if(lastTimeUsedCalendar.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				xml = xml + " lastTimeUsedCalendar=\"" + lastTimeUsedCalendar.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}
	 
			if(lastTimeUsedMail.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				xml = xml + " lastTimeUsedMail=\"" + lastTimeUsedMail.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}

			if(lastTimeUsed.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				xml = xml + " lastTimeUsed=\"" + lastTimeUsed.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}
			
			xml = xml + " lastSessionUsed=\"" + lastSessionUsed + "\"";
			
			if (guid != null)
			{
				xml = xml + " guid=\"" + Util.EncodeEscapeCharacters(guid) + "\"";
			}

			// Written only when true, and as "1" to match what Parse accepts.
			if (renameOnFirstUse)
			{
				xml = xml + " renameOnFirstUse=\"1\"";
			}

			xml = xml + " />";

			return xml;
		}
	}
}
