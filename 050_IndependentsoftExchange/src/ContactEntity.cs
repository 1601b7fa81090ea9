/*
 * Builds a read-only contact record by walking an XML stream node by node. The internal
 * constructor hands the reader to Parse, which fills the name fields, three string lists and a
 * fixed set of phone fields, then stops at the end of the Contact element. The public properties
 * only return what Parse stored, and nothing changes the fields afterwards. ToString picks a label
 * from the three name fields, and the public parameterless constructor yields an empty instance
 * with Position.Other and empty lists.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ContactEntity
	{
		/// <summary>
		/// Stays Other unless a Position element with non-empty text is found.
		/// </summary>
		private Position position = Position.Other; 
		private string personName;
		private string businessName;
		private string displayName;
		/// <summary>
		/// The lists are created up front so the getters never return null; Parse appends items in
		/// document order and keeps duplicates.
		/// </summary>
		private IList<string> urls = new List<string>();
		private IList<string> emailAddresses = new List<string>();
		private IList<string> addresses = new List<string>();
		/// <summary>
		/// Each phone field stays null unless a PhoneNumbers Entry with the matching Key and
		/// non-empty text is read.
		/// </summary>
		private string assistantPhone;
		private string businessFax;
		private string businessPhone;
		private string businessPhone2;
		private string callbackPhone;
		private string carPhone;
		private string companyPhone;
		private string homeFax;
		private string homePhone;
		private string homePhone2;
		private string isdn;
		private string mobilePhone;
		private string otherFax;
		private string otherPhone;
		private string pager;
		private string primaryPhone;
		private string radioPhone;
		private string telex;
		private string ttyTddPhone;

		public ContactEntity()
		{

		}

		/// <summary>
		/// The reader is read forward until the Contact element closes. It is left on the Contact
		/// end tag, or on the self-closing Contact element.
		/// </summary>
		internal ContactEntity(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Each pass tests the current node against the known elements, then checks for the end
			// of Contact, and only then advances one node with Read at the bottom.
			while(true)
			{
				// Every match needs both the local name and the types namespace, so same-named
				// elements in any other namespace are stepped over.
				if(reader.IsStartElement() && reader.LocalName == "Position" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();

					// Empty Position text keeps the Other default instead of being passed to
					// EnumUtil.ParsePosition.
					if(value != null && value.Length > 0)
					{
						position = EnumUtil.ParsePosition(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "PersonName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					personName = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "BusinessName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					businessName = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ContactString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The ContactString element is what fills displayName.
					displayName = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Urls" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					// The inner loop collects each Url child until the Urls element closes. The
					// outer loop then resumes on that closing node.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Url" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string itemString = reader.ReadString();
							urls.Add(itemString);
						}

						// The IsEmptyElement test lets a self-closing Urls element end the loop at
						// once, before Read could move on to sibling elements.
						if(reader.LocalName == "Urls" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "EmailAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "EmailAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string itemString = reader.ReadString();
							emailAddresses.Add(itemString);
						}

						if(reader.LocalName == "EmailAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Addresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string itemString = reader.ReadString();
							addresses.Add(itemString);
						}

						if(reader.LocalName == "Addresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "PhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Entry" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// Key is taken before ReadString, because ReadString moves the reader
							// off the start element and its attributes.
							string key = reader.GetAttribute("Key");
							string value = reader.ReadString();

							// Keys that match no branch, and entries with empty text, are ignored.
							// A repeated key overwrites the earlier value: two MobilePhone entries
							// leave the second number in mobilePhone.
							if(key == "AssistantPhone" && value != null && value.Length > 0)
							{
								assistantPhone = value;
							}
							else if(key == "BusinessFax" && value != null && value.Length > 0)
							{
								businessFax = value;
							}
							else if(key == "BusinessPhone" && value != null && value.Length > 0)
							{
								businessPhone = value;
							}
							else if(key == "BusinessPhone2" && value != null && value.Length > 0)
							{
								businessPhone2 = value;
							}
							else if(key == "Callback" && value != null && value.Length > 0)
							{
								// Some keys differ from the field names: Callback fills
								// callbackPhone, CompanyMainPhone fills companyPhone and
								// OtherTelephone fills otherPhone.
								callbackPhone = value;
							}
							else if(key == "CarPhone" && value != null && value.Length > 0)
							{
								carPhone = value;
							}
							else if(key == "CompanyMainPhone" && value != null && value.Length > 0)
							{
								companyPhone = value;
							}
							else if(key == "HomeFax" && value != null && value.Length > 0)
							{
								homeFax = value;
							}
							else if(key == "HomePhone" && value != null && value.Length > 0)
							{
								homePhone = value;
							}
							else if(key == "HomePhone2" && value != null && value.Length > 0)
							{
								homePhone2 = value;
							}
							else if(key == "Isdn" && value != null && value.Length > 0)
							{
								isdn = value;
							}
							else if(key == "MobilePhone" && value != null && value.Length > 0)
							{
								mobilePhone = value;
							}
							else if(key == "OtherFax" && value != null && value.Length > 0)
							{
								otherFax = value;
							}
							else if(key == "OtherTelephone" && value != null && value.Length > 0)
							{
								otherPhone = value;
							}
							else if(key == "Pager" && value != null && value.Length > 0)
							{
								pager = value;
							}
							else if(key == "PrimaryPhone" && value != null && value.Length > 0)
							{
								primaryPhone = value;
							}
							else if(key == "RadioPhone" && value != null && value.Length > 0)
							{
								radioPhone = value;
							}
							else if(key == "Telex" && value != null && value.Length > 0)
							{
								telex = value;
							}
							else if(key == "TtyTddPhone" && value != null && value.Length > 0)
							{
								ttyTddPhone = value;
							}
						}

						if(reader.LocalName == "PhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}

				// This check runs on every pass, including right after a list loop has stopped on
				// its closing node. A non-empty Contact start tag matches the name but neither
				// branch, so it falls through to Read.
				if(reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						// A self-closing Contact has no end tag to wait for, so parsing stops here
						// with every field left at its default.
						return;
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Precedence is displayName, then personName, then businessName, otherwise the type name
		/// from object. Only null is skipped, so an empty ContactString element makes this return
		/// an empty string.
		/// </summary>
		public override string ToString()
		{
			if(displayName != null)
			{
				return displayName;
			}
			else if(personName != null)
			{
				return personName;
			}
			else
			{
				if(businessName != null)
				{
					return businessName;
				}
			}

			return base.ToString();
		}

		/// <summary>
		/// Position.Other when the source had no usable Position element.
		/// </summary>
		public Position Position
		{
			get { return position; }
		}

		/// <summary>
		/// Null when no PersonName element was read.
		/// </summary>
		public string PersonName
		{
			get { return personName; }
		}

		public string BusinessName
		{
			get { return businessName; }
		}

		public string DisplayName
		{
			get { return displayName; }
		}

		/// <summary>
		/// Returns the instance's own list, so adding to or removing from it changes this contact.
		/// </summary>
		public IList<string> Urls
		{
			get { return urls; }
		}

		/// <summary>
		/// The same live list that Parse filled, one entry per EmailAddress element in document
		/// order.
		/// </summary>
		public IList<string> EmailAddresses
		{
			get { return emailAddresses; }
		}

		/// <summary>
		/// Each Address child's text is stored as a whole string; any inner elements are not split
		/// into separate fields.
		/// </summary>
		public IList<string> Addresses
		{
			get { return addresses; }
		}

		/// <summary>
		/// Each phone getter returns null when its key was absent or empty in the PhoneNumbers
		/// list.
		/// </summary>
		public string AssistantPhone
		{
			get { return assistantPhone; }
		}

		public string BusinessFax
		{
			get { return businessFax; }
		}

		public string BusinessPhone
		{
			get { return businessPhone; }
		}

		public string BusinessPhone2
		{
			get { return businessPhone2; }
		}

		public string CallbackPhone
		{
			get { return callbackPhone; }
		}

		public string CarPhone
		{
			get { return carPhone; }
		}

		/// <summary>
		/// Filled from the CompanyMainPhone key.
		/// </summary>
		public string CompanyPhone
		{
			get { return companyPhone; }
		}

		public string HomeFax
		{
			get { return homeFax; }
		}

		public string HomePhone
		{
			get { return homePhone; }
		}

		public string HomePhone2
		{
			get { return homePhone2; }
		}

		public string Isdn
		{
			get { return isdn; }
		}

		public string MobilePhone
		{
			get { return mobilePhone; }
		}

		public string OtherFax
		{
			get { return otherFax; }
		}

		/// <summary>
		/// Filled from the OtherTelephone key.
		/// </summary>
		public string OtherPhone
		{
			get { return otherPhone; }
		}

		public string Pager
		{
			get { return pager; }
		}

		public string PrimaryPhone
		{
			get { return primaryPhone; }
		}

		public string RadioPhone
		{
			get { return radioPhone; }
		}

		public string Telex
		{
			get { return telex; }
		}

		/// <summary>
		/// Filled from the TtyTddPhone key; like the other phone getters, it stays null when that
		/// entry was missing or empty.
		/// </summary>
		public string TtyTddPhone
		{
			get { return ttyTddPhone; }
		}
	}
}
