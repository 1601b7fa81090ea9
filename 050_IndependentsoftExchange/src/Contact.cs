using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a contact item (t:Contact): the common item fields and the contact's names, company,
	/// e-mail addresses and phone numbers.
	/// </summary>
	public class Contact : Item
	{
		private string fileAs;
		private string givenName;
		private string middleName;
		private string surname;
		private string nickname;
		private string initials;
		private string companyName;
		private string jobTitle;
		private string department;
		private string officeLocation;
		private DateTime birthday;
		private IDictionary<string, string> emailAddresses = new Dictionary<string, string>();
		private IDictionary<string, string> phoneNumbers = new Dictionary<string, string>();

		internal Contact(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads the child elements in the types namespace until the Contact end tag, or stops at once on an
		/// empty Contact element. Elements it does not know are passed over one node at a time.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			string types = "http://schemas.microsoft.com/exchange/services/2006/types";

			while (true)
			{
				if (reader.IsStartElement() && reader.NamespaceURI == types && reader.LocalName != "Contact")
				{
					switch (reader.LocalName)
					{
						case "ItemId": itemId = new ItemId(reader, "ItemId"); break;
						case "ParentFolderId": parentId = new FolderId(reader, "ParentFolderId"); break;
						case "ItemClass": itemClass = reader.ReadString(); break;
						case "Subject": subject = reader.ReadString(); break;
						case "Body": body = new Body(reader); break;
						case "DateTimeCreated": createdTime = Util.ParseDateTime(reader.ReadString()); break;
						case "LastModifiedTime": lastModifiedTime = Util.ParseDateTime(reader.ReadString()); break;
						case "DisplayName": displayName = reader.ReadString(); break;
						case "FileAs": fileAs = reader.ReadString(); break;
						case "GivenName": givenName = reader.ReadString(); break;
						case "MiddleName": middleName = reader.ReadString(); break;
						case "Surname": surname = reader.ReadString(); break;
						case "Nickname": nickname = reader.ReadString(); break;
						case "Initials": initials = reader.ReadString(); break;
						case "CompanyName": companyName = reader.ReadString(); break;
						case "JobTitle": jobTitle = reader.ReadString(); break;
						case "Department": department = reader.ReadString(); break;
						case "OfficeLocation": officeLocation = reader.ReadString(); break;
						case "Birthday": birthday = Util.ParseDateTime(reader.ReadString()); break;
						case "EmailAddresses": ParseEntries(reader, "EmailAddresses", emailAddresses); break;
						case "PhoneNumbers": ParseEntries(reader, "PhoneNumbers", phoneNumbers); break;
						case "ExtendedProperty": extendedProperties.Add(new ExtendedProperty(reader)); break;
					}
				}

				if (reader.LocalName == "Contact" && reader.NamespaceURI == types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
				{
					break;
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Reads the t:Entry Key="..." children of an indexed list until its end tag.
		/// </summary>
		private static void ParseEntries(XmlTextReader reader, string localName, IDictionary<string, string> entries)
		{
			if (reader.IsEmptyElement)
			{
				return;
			}

			while (!(reader.NodeType == XmlNodeType.EndElement && reader.LocalName == localName))
			{
				if (reader.IsStartElement() && reader.LocalName == "Entry")
				{
					string key = reader.GetAttribute("Key");
					entries[key] = reader.ReadString();
				}

				reader.Read();
			}
		}

		public string FileAs
		{
			get { return fileAs; }
			set { fileAs = value; }
		}

		public string GivenName
		{
			get { return givenName; }
			set { givenName = value; }
		}

		public string MiddleName
		{
			get { return middleName; }
			set { middleName = value; }
		}

		public string Surname
		{
			get { return surname; }
			set { surname = value; }
		}

		public string Nickname
		{
			get { return nickname; }
			set { nickname = value; }
		}

		public string Initials
		{
			get { return initials; }
			set { initials = value; }
		}

		public string CompanyName
		{
			get { return companyName; }
			set { companyName = value; }
		}

		public string JobTitle
		{
			get { return jobTitle; }
			set { jobTitle = value; }
		}

		public string Department
		{
			get { return department; }
			set { department = value; }
		}

		public string OfficeLocation
		{
			get { return officeLocation; }
			set { officeLocation = value; }
		}

		public DateTime Birthday
		{
			get { return birthday; }
			set { birthday = value; }
		}

		/// <summary>
		/// E-mail addresses by their key (EmailAddress1..3).
		/// </summary>
		public IDictionary<string, string> EmailAddresses
		{
			get { return emailAddresses; }
		}

		/// <summary>
		/// Phone numbers by their key (BusinessPhone, MobilePhone, ...).
		/// </summary>
		public IDictionary<string, string> PhoneNumbers
		{
			get { return phoneNumbers; }
		}
	}
}
