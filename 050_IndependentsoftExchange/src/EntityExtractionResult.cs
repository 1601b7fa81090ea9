/*
 * Reads an EntityExtractionResult element from an Exchange Web Services XML stream into seven
 * typed lists: addresses, meeting suggestions, task suggestions, email addresses, contacts, URLs
 * and phone numbers. The internal constructor runs Parse once, which moves a forward-only
 * XmlTextReader through the element's children. Each recognised wrapper element is handed to a
 * per-kind inner loop that builds one entity object per matching child. The read-only properties
 * expose the filled lists afterwards.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class EntityExtractionResult
	{
		/// <summary>
		/// Every list starts empty, so a wrapper that is absent from the XML leaves its property as
		/// an empty list rather than null.
		/// </summary>
		private IList<AddressEntity> addresses = new List<AddressEntity>();
		private IList<MeetingSuggestion> meetingSuggestions = new List<MeetingSuggestion>();
		private IList<TaskSuggestion> taskSuggestions = new List<TaskSuggestion>();
		private IList<EmailAddressEntity> emailAddresses = new List<EmailAddressEntity>();
		private IList<ContactEntity> contacts = new List<ContactEntity>();
		private IList<UrlEntity> urls = new List<UrlEntity>();
		private IList<PhoneEntity> phoneNumbers = new List<PhoneEntity>();

		/// <summary>
		/// Leaves all seven lists empty; nothing is read.
		/// </summary>
		public EntityExtractionResult()
		{

		}

		/// <summary>
		/// The reader is expected to be on the EntityExtractionResult element and is advanced by
		/// Parse, so the caller's reader position moves forward.
		/// </summary>
		internal EntityExtractionResult(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Elements match only on local name plus the Exchange types namespace URI, so same-named
		/// elements in other namespaces are skipped like any unknown node.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			// One pass per node: at most one wrapper branch runs per iteration because of the
			// else-if chain, and then the same node is tested as the end of the result element.
			while (true)
			{
                // Each wrapper branch has the same shape: it creates an entity for each matching
                // child start tag, then stops on the wrapper's end tag or on the wrapper itself
                // when it is self-closing.
                if (reader.IsStartElement() && reader.LocalName == "Addresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        // IsStartElement moves the reader past whitespace to content before
                        // testing, so indented XML still matches.
                        if (reader.IsStartElement() && reader.LocalName == "AddressEntity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            AddressEntity member = new AddressEntity(reader);
                            addresses.Add(member);
                        }

                        // The IsEmptyElement test covers a self-closing wrapper such as an empty
                        // Addresses element, which has no end tag. Without it the inner loop would
                        // read on past the wrapper.
                        if (reader.LocalName == "Addresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        // Steps to the next node whether or not an entity was just built, so the
                        // next test sees fresh content.
                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MeetingSuggestions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MeetingSuggestion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            MeetingSuggestion member = new MeetingSuggestion(reader);
                            meetingSuggestions.Add(member);
                        }

                        if (reader.LocalName == "MeetingSuggestions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TaskSuggestions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "TaskSuggestion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            TaskSuggestion member = new TaskSuggestion(reader);
                            taskSuggestions.Add(member);
                        }

                        if (reader.LocalName == "TaskSuggestions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "EmailAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "EmailAddressEntity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            EmailAddressEntity member = new EmailAddressEntity(reader);
                            emailAddresses.Add(member);
                        }

                        if (reader.LocalName == "EmailAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Contacts" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The child names do not all follow the wrapper names: Contacts holds Contact
                    // elements and PhoneNumbers holds Phone elements, while Urls holds UrlEntity
                    // elements.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ContactEntity member = new ContactEntity(reader);
                            contacts.Add(member);
                        }

                        if (reader.LocalName == "Contacts" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Urls" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "UrlEntity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            UrlEntity member = new UrlEntity(reader);
                            urls.Add(member);
                        }

                        if (reader.LocalName == "Urls" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Phone" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            PhoneEntity member = new PhoneEntity(reader);
                            phoneNumbers.Add(member);
                        }

                        if (reader.LocalName == "PhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Checked after any wrapper branch, on the node where the inner loop stopped. A
                // wrapper end tag never matches here, so parsing continues. For example, after the
                // closing tag of Urls the Read below moves on, and a later iteration reaches the
                // closing tag of EntityExtractionResult.
                if (reader.LocalName == "EntityExtractionResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // The end tag of the result ends the parse. The reader stays on that end
                        // tag for the caller.
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        // A self-closing EntityExtractionResult has no children or end tag, so the
                        // method returns with all lists still empty.
                        return;
                    }
                }

                // Moves past nodes that matched nothing, such as whitespace, text or unknown
                // elements.
                reader.Read();
			}
		}

		/// <summary>
		/// Each property returns the live list field rather than a copy, so changes a caller makes
		/// to a list are seen by every later reader of this result.
		/// </summary>
		public IList<AddressEntity> Addresses
		{
			get{ return addresses; }
		}

		public IList<MeetingSuggestion> MeetingSuggestions
		{
			get{ return meetingSuggestions; }
		}

		public IList<TaskSuggestion> TaskSuggestions
		{
			get{ return taskSuggestions; }
		} 

		public IList<EmailAddressEntity> EmailAddresses
		{
			get{ return emailAddresses; }
		}

		public IList<ContactEntity> Contacts
		{
			get{ return contacts; }
		}

		public IList<UrlEntity> Urls
		{
			get{ return urls; }
		}

		public IList<PhoneEntity> PhoneNumbers
		{
			get{ return phoneNumbers; }
		}
	}
}
