using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Contains collection of categories.
	/// </summary>
	public class CategoryList
	{
		private string defaultCategory;
		private int lastSavedSession;
		private DateTime lastSavedTime;

		/// <summary>
		/// The list is created once and exposed only through a getter, so callers add or remove
		/// categories on this instance and cannot replace it.
		/// </summary>
		private IList<Category> categories = new List<Category>();

		/// <summary>
		/// Initializes a new instance of the CategoryList class.
		/// </summary>
		public CategoryList()
		{
		}

		/// <summary>
		/// Expects the reader on the categories root element. Its attributes are read first, then
		/// every category descendant is read.
		/// </summary>
		internal CategoryList(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Specifies the default category. The default category is the catagory that appears selected in the categories picker dialog box when no categories are applied to an Outlook item.
		/// </summary>
		public string Default
		{
			get
			{
				return defaultCategory;
			}
			set
			{
				defaultCategory = value;
			}
		}

		/// <summary>
		/// Specifies the last session saved.
		/// </summary>
		public int LastSavedSession
		{
			get
			{
				return lastSavedSession;
			}
			set
			{
				lastSavedSession = value;
			}
		}

		/// <summary>
		/// Specifies the time of the last save. 
		/// </summary>
		public DateTime LastSavedTime
		{
			get { return lastSavedTime; }
			set { lastSavedTime = value; }
		}

		/// <summary>
		/// Collection of Category objects.
		/// </summary>
		public IList<Category> Categories
		{
			get
			{
				return categories;
			}
		}

		private void Parse(XmlTextReader reader)
		{
            defaultCategory = reader.GetAttribute("default");
			string lastSavedSessionAttribute = reader.GetAttribute("lastSavedSession");
			string lastSavedTimeAttribute = reader.GetAttribute("lastSavedTime");

			if (lastSavedSessionAttribute != null && lastSavedSessionAttribute.Length > 0)
			{
				lastSavedSession = int.Parse(lastSavedSessionAttribute);
			}

			if (lastSavedTimeAttribute != null && lastSavedTimeAttribute.Length > 0)
			{
				lastSavedTime = Util.ParseDateTime(lastSavedTimeAttribute);
			}

			// Reads to the end of the document, not only to the closing root tag, so it consumes
			// the reader. Only category elements in the CategoryList.xsd namespace are taken, and
			// any others are skipped.
			while (reader.Read())
			{
				if (reader.IsStartElement() && (reader.LocalName == "category") && (reader.NamespaceURI == "CategoryList.xsd"))
				{
					Category category = new Category(reader);
					categories.Add(category);
				}
			}
		}

		/// <summary>
		/// Produces a full document with an XML declaration, a default namespace of
		/// CategoryList.xsd, and the categories in list order.
		/// </summary>
		internal string ToXml()
		{
			string attributes = "";

			if (defaultCategory != null)
			{
				attributes = attributes + " default=\"" + Util.EncodeEscapeCharacters(defaultCategory) + "\"";
			}

			attributes = attributes + " lastSavedSession=\"" + lastSavedSession + "\"";
			
			// Same cutoff as in Category: an unset time is left out, not written as year 0001.
			if (lastSavedTime.CompareTo(new DateTime(1601, 1, 2)) > 0)
			{
				attributes = attributes + " lastSavedTime=\"" + lastSavedTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\"";
			}

			string xml = "<?xml version=\"1.0\"?>";
			xml = xml + "<categories " + attributes + " xmlns=\"CategoryList.xsd\">";
			
			foreach(Category category in categories)
			{
				xml += category.ToXml();
			}
			
			xml += "</categories>";
			
			return xml;
		}
	}
}
