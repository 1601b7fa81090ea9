using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Contains the Complete Name attribute on the Persona element through which full details on the contact's name can be looked up. 
	/// </summary>
	public class CompleteName
	{
		string title;
        /// <summary>
        /// Gets or sets Title of the contact. 
        /// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		string firstName;
        /// <summary>
        /// Gets or sets First name of the contact. 
        /// </summary>
		public string FirstName
		{
			get { return firstName; }
			set { firstName = value; }
		}

		string middleName;
        /// <summary>
        /// Gets or sets Middle name of the contact.
        /// </summary>
		public string MiddleName
		{
			get { return middleName; }
			set { middleName = value; }
		}

		string lastName;
        /// <summary>
        /// Gets or sets Last name of the contact. 
        /// </summary>
		public string LastName
		{
			get { return lastName; }
			set { lastName = value; }
		}

		string suffix;
        /// <summary>
        /// Gets or sets Suffix of the contact.
        /// </summary>
		public string Suffix
		{
			get { return suffix; }
			set { suffix = value; }
		}

		string initials;
        /// <summary>
        /// Gets or sets Initials of the contact. 
        /// </summary>
		public string Initials
		{
			get { return initials; }
			set { initials = value; }
		}

		string fullName;
        /// <summary>
        /// Gets or sets Full name of the contact.
        /// </summary>
		public string FullName
		{
			get { return fullName; }
			set { fullName = value; }
		}

		string nickname;
        /// <summary>
        /// Gets or sets Nickname of the contact.
        /// </summary>
		public string Nickname
		{
			get { return nickname; }
			set { nickname = value; }
		}

		string yomiFirstName;
        /// <summary>
        /// Gets or sets Yomi first name of the contact.
        /// </summary>
		public string YomiFirstName
		{
			get { return yomiFirstName; }
			set { yomiFirstName = value; }
		}

		string yomiLastName;
        /// <summary>
        /// Gets or sets Yomi last name of the contact. 
        /// </summary>
		public string YomiLastName
		{
			get { return yomiLastName; }
			set { yomiLastName = value; }
		}
	
		/// <summary>
		/// Initializes a new instance of the CompleteName class.
		/// </summary>
		public CompleteName()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CompleteName class.
		/// </summary>
		/// <param name="reader">XmlTextReader object.</param>
		internal CompleteName(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Same scanning pattern as ChangeHighlights: fields in any order, unmatched nodes skipped,
		/// and the loop stops at the CompleteName end tag or returns at once when the element is
		/// empty.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Title" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString leaves the reader on this child's end tag, so the check against
					// the CompleteName end below cannot mistake a child for the end.
					title = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "FirstName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					firstName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MiddleName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					middleName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "LastName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					lastName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Suffix" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					suffix = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Initials" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					initials = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "FullName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					fullName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Nickname" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					nickname = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "YomiFirstName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					yomiFirstName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "YomiLastName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					yomiLastName = reader.ReadString();
				}

				// Done after the field handlers so the closing tag reached after the final child
				// ends the loop in the same pass.
				if (reader.LocalName == "CompleteName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					// A self-closing CompleteName has no matching end tag. Returning here stops
					// the scan from running into sibling elements.
					if (reader.IsEmptyElement)
					{
						return;
					}
				}

				// If the stream ends without a CompleteName end tag, Read keeps returning false
				// and this loop does not exit.
				reader.Read();
			}
		}

        /// <summary>
        /// Writes only the non-null fields, in a fixed order, so an all-null instance yields an
        /// empty CompleteName element. An empty string is still written as an empty child.
        /// </summary>
        internal string ToXml()
		{
			string xml = "<t:CompleteName>";

			if (title != null)
			{
				xml = xml + "<t:Title>" + Util.EncodeEscapeCharacters(title) + "</t:Title>";
			}

			if (firstName != null)
			{
				xml = xml + "<t:FirstName>" + Util.EncodeEscapeCharacters(firstName) + "</t:FirstName>";
			}

			if (middleName != null)
			{
				xml = xml + "<t:MiddleName>" + Util.EncodeEscapeCharacters(middleName) + "</t:MiddleName>";
			}

			if (lastName != null)
			{
				xml = xml + "<t:LastName>" + Util.EncodeEscapeCharacters(lastName) + "</t:LastName>";
			}

			if (suffix != null)
			{
				xml = xml + "<t:Suffix>" + Util.EncodeEscapeCharacters(suffix) + "</t:Suffix>";
			}

			if (initials != null)
			{
				xml = xml + "<t:Initials>" + Util.EncodeEscapeCharacters(initials) + "</t:Initials>";
			}

			if (fullName != null)
			{
				xml = xml + "<t:FullName>" + Util.EncodeEscapeCharacters(fullName) + "</t:FullName>";
			}

			if (nickname != null)
			{
				xml = xml + "<t:Nickname>" + Util.EncodeEscapeCharacters(nickname) + "</t:Nickname>";
			}

			if (yomiFirstName != null)
			{
				xml = xml + "<t:YomiFirstName>" + Util.EncodeEscapeCharacters(yomiFirstName) + "</t:YomiFirstName>";
			}

			if (yomiLastName != null)
			{
				xml = xml + "<t:YomiLastName>" + Util.EncodeEscapeCharacters(yomiLastName) + "</t:YomiLastName>";
			}

			xml = xml + "</t:CompleteName>";

			return xml;
		}

		/// <summary>
		/// Returns firstName.
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			// Falls back to the type name when no first name is set, even if FullName or other
			// fields are present.
			if (firstName != null)
			{
				return firstName;
			}

			return base.ToString();
		}
	}
}
