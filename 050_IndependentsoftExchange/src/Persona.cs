/*
 * Turns one Persona element, read from an XmlTextReader, into an object whose values are exposed
 * through getter-only properties. The internal constructor hands the reader to Parse, which walks
 * node by node and matches start elements by local name and the types namespace URI. Single values
 * come from element text; each repeated value has a container element whose children are built by
 * their own constructors and appended to a list. All handlers share the reader, so each leaves it
 * wherever its own reads stop. Parsing ends at the Persona end tag in the caller-given namespace,
 * or at once on an empty Persona element.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// No public constructor or setters exist, so instances are made inside this assembly and the
	/// scalar fields change only during Parse; the list getters, however, return the stored lists
	/// themselves, so callers can add to or clear them.
	/// </summary>
	public class Persona
	{
        /// <summary>
        /// Parsing starts from whatever node the reader is on, so the caller should place it on the
        /// Persona start tag; on return the reader rests on the Persona end tag, or on the empty
        /// Persona element, and the caller continues from there. startNamespace is the namespace
        /// URI that the Persona element itself must carry for its end to be recognised.
        /// </summary>
        internal Persona(XmlTextReader reader, string startNamespace)
        {
            // All work happens here, so the object is fully populated once the constructor
            // returns, and any exception raised while parsing, such as one from int.Parse, escapes
            // the constructor and no instance is produced.
            Parse(reader, startNamespace);
        }

        /// <summary>
        /// Each outer pass tests the current node against every known element name, lets the
        /// matching branch consume it, then checks for the end of Persona before advancing one
        /// node. Nodes that match nothing, including unknown elements, are stepped into rather than
        /// skipped, so their descendants are tested against the same names and a known element
        /// nested inside an unknown one is still picked up.
        /// </summary>
        private void Parse(XmlTextReader reader, string startNamespace)
        {
            // Leaves only through the break or return at the bottom, when the reader stands on the
            // Persona element in startNamespace; every other pass ends with reader.Read().
            while (true)
            {
                // IsStartElement first calls MoveToContent, which skips whitespace, comments and
                // processing instructions, so the name tests see the next element or text node.
                // Each branch also demands the types namespace URI, so an element with a known
                // local name in another namespace falls through to the bottom Read.
                if (reader.IsStartElement() && reader.LocalName == "PersonaId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ItemId is handed the reader on the PersonaId start tag together with the
                    // name it should stop at; a second PersonaId element would replace the first
                    // object.
                    personaId = new ItemId(reader, "PersonaId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "PersonaType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString gathers the element's text; with plain text content it stops on
                    // the element's end tag, which the Persona check ignores and the bottom Read
                    // steps past. A missing element leaves the field null, an element with no text
                    // gives an empty string, and a repeated element keeps the later value.
                    personaType = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PersonaObjectStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Kept as the raw text with no validation or conversion, so whatever the
                    // element holds is returned unchanged by PersonaObjectStatus.
                    personaObjectStatus = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "CreationTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Read into a local first so the date conversion can be skipped when the
                    // element carries no text.
                    string val = reader.ReadString();

                    // For <CreationTime></CreationTime> the text has length zero, conversion is
                    // skipped and creationTime keeps default(DateTime), so an empty element and a
                    // missing one give the same value.
                    if (val != null && val.Length > 0)
                    {
                        // Format handling and any exception for malformed text come from
                        // Util.ParseDateTime; a second CreationTime element overwrites the first
                        // result.
                        creationTime = Util.ParseDateTime(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayNameFirstLastSortKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Sort keys, headers and display-name variants are each stored verbatim from
                    // their own element; nothing here derives one from another, so an absent
                    // DisplayNameFirstLastSortKey stays null even when DisplayName is present.
                    displayNameFirstLastSortKey = reader.ReadString();
                }
				else if (reader.IsStartElement() && reader.LocalName == "DisplayNameLastFirstSortKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Separate element and field from the first-last sort key; the code never
					// builds one ordering from the other.
					displayNameLastFirstSortKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "CompanyNameSortKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Filled only from CompanyNameSortKey, independently of the CompanyName and
					// CompanyNames branches below.
					companyNameSortKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "HomeCitySortKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Comes from its own element; setting HomeCity further down does not fill this
					// key, nor the reverse.
					homeCitySortKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "WorkCitySortKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Same rule for the work city: the key and WorkCity are read from separate
					// elements into separate fields.
					workCitySortKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "DisplayNameFirstLastHeader" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Header text is stored as read and is not computed from the display name or
					// surname.
					displayNameFirstLastHeader = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "DisplayNameLastFirstHeader" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The last-first header is matched by its full local name, so it never
					// collides with the first-last header above.
					displayNameLastFirstHeader = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Names are compared with ==, so although DisplayName is a prefix of
                    // DisplayNameFirstLast and DisplayNameLastFirst, those elements never land
                    // here, and the order of the branches does not change which one runs.
                    displayName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayNameFirstLast" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // First-last and last-first variants are independent strings; a Persona
                    // carrying only one leaves the other null.
                    displayNameFirstLast = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayNameLastFirst" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayNameLastFirst = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "FileAs" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // FileAs and FileAsId are single strings; the FileAses and FileAsIds
                    // containers parsed further down fill separate lists, and filling one never
                    // fills the other.
                    fileAs = reader.ReadString();
                }
				else if (reader.IsStartElement() && reader.LocalName == "FileAsId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					fileAsId = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "DisplayNamePrefix" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The singular DisplayNamePrefix is matched by exact name, so
					// DisplayNamePrefixes and its children never reach this field.
					displayNamePrefix = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "GivenName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // GivenName, MiddleName, Surname, Generation and Nickname are single strings;
                    // their plural containers such as GivenNames are handled in later branches
                    // that build lists of attributed values.
                    givenName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MiddleName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    middleName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Surname" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    surname = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Generation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    generation = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Nickname" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    nickname = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "YomiCompanyName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The three Yomi fields are plain strings read the same way; the
                    // YomiCompanyNames, YomiFirstNames and YomiLastNames lists come from separate
                    // containers.
                    yomiCompanyName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "YomiFirstName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    yomiFirstName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "YomiLastName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    yomiLastName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Title" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Title holds one string while the Titles container below builds a list; both
                    // may appear in one Persona and each is filled independently.
                    title = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Department" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    department = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "CompanyName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    companyName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Location" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Location is a single string, distinct from the Locations and OfficeLocations
                    // lists further down.
                    location = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "EmailAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Moves to the next node before the Mailbox is built, which is the first node
                    // inside EmailAddress unless the element is empty; Address items inside
                    // EmailAddresses, by contrast, are handed to Mailbox while still on their own
                    // start tag.
                    reader.Read();
                    // Mailbox receives "EmailAddress" as the name to stop at; a repeated
                    // EmailAddress element replaces this object instead of adding to
                    // EmailAddresses.
                    emailAddress = new Mailbox(reader, "EmailAddress");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EmailAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Each inner pass tests the current node for an item, then tests for the
                    // container's end, then advances one node, so the end test also sees the node
                    // an item constructor left behind.
                    while (true)
                    {
                        // Only Address in the types namespace becomes an item; whitespace and any
                        // other nodes inside the container are walked past by the Read below.
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Mailbox takes the reader on the Address start tag with "Address" as
                            // its stopping name.
                            Mailbox item = new Mailbox(reader, "Address");
                            // Items keep document order and the list is never cleared, so two
                            // EmailAddresses containers holding two Address elements each yield
                            // four entries.
                            emailAddresses.Add(item);
                        }

                        // Runs on the container's own start tag too: for <EmailAddresses/> the
                        // first pass finds IsEmptyElement true and stops without reading, and the
                        // outer Read then steps past the empty element. The local name must be
                        // EmailAddresses, so an Address end tag does not stop the loop.
                        if (reader.LocalName == "EmailAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            // Leaves the reader on the container's end tag or empty tag; the
                            // Persona check that follows ignores it because the name differs.
                            break;
                        }

                        // One node per pass, so after an item the next pass starts just after
                        // wherever Mailbox stopped.
                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PhoneNumber" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // PersonaPhoneNumber is given the reader on the PhoneNumber start tag; this
                    // single value is separate from phone lists such as BusinessPhoneNumbers and
                    // MobilePhones.
                    phoneNumber = new PersonaPhoneNumber(reader, "PhoneNumber");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ImAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ImAddress is one string; ImAddresses, ImAddresses2 and ImAddresses3 are
                    // three unrelated lists filled from their own containers.
                    imAddress = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "HomeCity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // HomeCity and WorkCity are plain strings read like the other text elements,
                    // apart from their sort keys above.
                    homeCity = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "WorkCity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    workCity = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "RelevanceScore" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Taken as text first so that an empty element leaves the score untouched
                    // instead of reaching int.Parse.
                    string val = reader.ReadString();

                    // Empty text leaves relevanceScore at 0, the int default, which looks the same
                    // as an element holding 0.
                    if (val != null && val.Length > 0)
                    {
                        // int.Parse accepts only an integer in the current culture, with optional
                        // sign and surrounding whitespace: "42" gives 42, while "4.5" throws
                        // FormatException and "3000000000" throws OverflowException, which ends
                        // parsing and leaves no Persona.
                        relevanceScore = int.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "FolderIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Same container loop as EmailAddresses: FolderId children become FolderId
                    // objects and every other node is stepped over until the FolderIds end tag or
                    // empty tag.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // FolderId, like Mailbox for Address, gets the reader on its start tag
                            // and the name "FolderId" to stop at.
                            FolderId item = new FolderId(reader, "FolderId");
                            folderIds.Add(item);
                        }

                        // Stops only on the FolderIds container, so a FolderId end tag inside it
                        // does not end the loop.
                        if (reader.LocalName == "FolderIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Attribution children are built by PersonaAttribution from the reader alone,
                    // without a stopping name, and appended in document order.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Attribution" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            PersonaAttribution item = new PersonaAttribution(reader);
                            attributions.Add(item);
                        }

                        // For <Attributions/> this fires on the first pass and no Attribution
                        // objects are created; attributions stays an empty list, not null.
                        if (reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // StringAttributedValue is the child element for DisplayNames and many later
                    // containers; since the child name is shared, only the container currently
                    // being looped decides which list an item joins.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Built from the reader alone; this loop has already checked the
                            // child's name and namespace.
                            StringAttributedValue item = new StringAttributedValue(reader);
                            displayNames.Add(item);
                        }

                        // For a DisplayNames element holding two StringAttributedValue children
                        // the loop adds two items and breaks on the closing DisplayNames tag.
                        if (reader.LocalName == "DisplayNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "FileAses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Appends to fileAses, a list kept apart from the fileAs string set by the
                    // singular FileAs branch.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            fileAses.Add(item);
                        }

                        if (reader.LocalName == "FileAses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "FileAsIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Fills fileAsIds only from children of a FileAsIds container; the single
                    // fileAsId string is untouched.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            fileAsIds.Add(item);
                        }

                        if (reader.LocalName == "FileAsIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayNamePrefixes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Display-name prefixes go into displayNamePrefixes; the exact name test keeps
                    // this container out of the singular DisplayNamePrefix branch.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            displayNamePrefixes.Add(item);
                        }

                        if (reader.LocalName == "DisplayNamePrefixes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GivenNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Each StringAttributedValue child adds one GivenNames entry; an empty
                    // container leaves the list empty rather than null, since the list exists from
                    // construction.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            givenNames.Add(item);
                        }

                        if (reader.LocalName == "GivenNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "MiddleNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Middle names collect into middleNames with the same pattern; whitespace
					// between children is walked past one node at a time.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							middleNames.Add(item);
						}

						if (reader.LocalName == "MiddleNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Surnames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Surnames accumulate across containers: a second Surnames element appends to
					// the entries from the first.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							surnames.Add(item);
						}

						if (reader.LocalName == "Surnames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Generations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Generations is filled only from StringAttributedValue children; any other
					// child element name inside it adds nothing.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							generations.Add(item);
						}

						if (reader.LocalName == "Generations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Nicknames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Nicknames list, separate from the single Nickname string read earlier.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							nicknames.Add(item);
						}

						if (reader.LocalName == "Nicknames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Initials" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Initials is parsed only as a list; no singular Initials branch exists above,
					// so there is no matching string field.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							initials.Add(item);
						}

						if (reader.LocalName == "Initials" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "YomiCompanyNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// YomiCompanyNames items go to their own list, separate from the
					// yomiCompanyName string.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							yomiCompanyNames.Add(item);
						}

						if (reader.LocalName == "YomiCompanyNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "YomiFirstNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Same container pattern for YomiFirstNames; items are kept in document order.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							yomiFirstNames.Add(item);
						}

						if (reader.LocalName == "YomiFirstNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "YomiLastNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The break test names YomiLastNames, so end tags of its StringAttributedValue
					// children do not stop the loop early.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							yomiLastNames.Add(item);
						}

						if (reader.LocalName == "YomiLastNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "BusinessPhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Phone containers hold PhoneNumberAttributedValue children, each built into a
					// PersonaPhoneNumberAttributedValue; a StringAttributedValue placed in a phone
					// container matches no item test and is stepped over.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							businessPhoneNumbers.Add(item);
						}

						if (reader.LocalName == "BusinessPhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "BusinessPhoneNumbers2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// A separate container and list: == on the local name keeps
					// BusinessPhoneNumbers2 out of the BusinessPhoneNumbers branch and the
					// reverse.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							businessPhoneNumbers2.Add(item);
						}

						if (reader.LocalName == "BusinessPhoneNumbers2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "HomePhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// HomePhones items are built and appended exactly as for business numbers.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							homePhones.Add(item);
						}

						if (reader.LocalName == "HomePhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "HomePhones2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// HomePhones2 fills homePhones2 only; its values are never merged into
					// homePhones.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							homePhones2.Add(item);
						}

						if (reader.LocalName == "HomePhones2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MobilePhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// MobilePhones collects into mobilePhones; an empty <MobilePhones/> ends the
					// loop on its first pass.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							mobilePhones.Add(item);
						}

						if (reader.LocalName == "MobilePhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MobilePhones2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// MobilePhones2, like the other numbered containers, has its own branch and
					// list.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							mobilePhones2.Add(item);
						}

						if (reader.LocalName == "MobilePhones2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "AssistantPhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// AssistantPhoneNumbers items are appended to assistantPhoneNumbers in
					// document order.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							assistantPhoneNumbers.Add(item);
						}

						if (reader.LocalName == "AssistantPhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CallbackPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// CallbackPhones follows the phone pattern; the item element it looks for is
					// PhoneNumberAttributedValue.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							callbackPhones.Add(item);
						}

						if (reader.LocalName == "CallbackPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CarPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The loop stops only on an end tag or empty tag named CarPhones in the types
					// namespace.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							carPhones.Add(item);
						}

						if (reader.LocalName == "CarPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "HomeFaxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Fax containers use the same PhoneNumberAttributedValue children as
					// telephones; only the container name separates home faxes from home phones.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							homeFaxes.Add(item);
						}

						if (reader.LocalName == "HomeFaxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "OrganizationMainPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// OrganizationMainPhones list, filled with one item per
					// PhoneNumberAttributedValue child.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							organizationMainPhones.Add(item);
						}

						if (reader.LocalName == "OrganizationMainPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "OtherFaxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// OtherFaxes is distinct from HomeFaxes and WorkFaxes; each container feeds
					// only its own list.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							otherFaxes.Add(item);
						}

						if (reader.LocalName == "OtherFaxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "OtherTelephones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// OtherTelephones and OtherPhones2 below are two separate containers with
					// separate lists.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							otherTelephones.Add(item);
						}

						if (reader.LocalName == "OtherTelephones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "OtherPhones2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// OtherPhones2 is matched by its exact name, independent of OtherTelephones.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							otherPhones2.Add(item);
						}

						if (reader.LocalName == "OtherPhones2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Pagers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Pagers accumulate into pagers with the phone item type.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							pagers.Add(item);
						}

						if (reader.LocalName == "Pagers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "RadioPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// RadioPhones handled identically, one item per child.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							radioPhones.Add(item);
						}

						if (reader.LocalName == "RadioPhones" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "TelexNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// TelexNumbers uses the phone item type too.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							telexNumbers.Add(item);
						}

						if (reader.LocalName == "TelexNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "TTYTDDPhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The container name TTYTDDPhoneNumbers is matched exactly as written and
					// fills the tTYTDDPhoneNumbers list.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							tTYTDDPhoneNumbers.Add(item);
						}

						if (reader.LocalName == "TTYTDDPhoneNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "WorkFaxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// WorkFaxes is the last phone container; like the others its items are only
					// appended, never replaced.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPhoneNumberAttributedValue item = new PersonaPhoneNumberAttributedValue(reader);
							workFaxes.Add(item);
						}

						if (reader.LocalName == "WorkFaxes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Emails1" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Email containers hold EmailAddressAttributedValue children read into
					// MailboxAttributedValue objects; the test uses the element name, which
					// differs from the class name.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "EmailAddressAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							MailboxAttributedValue item = new MailboxAttributedValue(reader);
							emails1.Add(item);
						}

						if (reader.LocalName == "Emails1" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Emails2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Emails2 is a separate container from Emails1 and Emails3, and each number
					// selects its own list.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "EmailAddressAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							MailboxAttributedValue item = new MailboxAttributedValue(reader);
							emails2.Add(item);
						}

						if (reader.LocalName == "Emails2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Emails3" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Emails3 items are unrelated to the EmailAddresses list, whose children are
					// Address elements built as plain Mailbox objects.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "EmailAddressAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							MailboxAttributedValue item = new MailboxAttributedValue(reader);
							emails3.Add(item);
						}

						if (reader.LocalName == "Emails3" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "BusinessHomePages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Home page values arrive as StringAttributedValue children of
					// BusinessHomePages.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							businessHomePages.Add(item);
						}

						if (reader.LocalName == "BusinessHomePages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "PersonalHomePages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// PersonalHomePages fills its own list, separate from BusinessHomePages.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							personalHomePages.Add(item);
						}

						if (reader.LocalName == "PersonalHomePages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "OfficeLocations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// OfficeLocations is separate from both the Location string and the Locations
					// list.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							officeLocations.Add(item);
						}

						if (reader.LocalName == "OfficeLocations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ImAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ImAddresses list, unrelated to the single ImAddress string parsed earlier.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							imAddresses.Add(item);
						}

						if (reader.LocalName == "ImAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ImAddresses2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ImAddresses2 feeds its own list; no branch merges it with the other two.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							imAddresses2.Add(item);
						}

						if (reader.LocalName == "ImAddresses2" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ImAddresses3" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ImAddresses3 follows the same loop; a missing container leaves imAddresses3
					// empty.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							imAddresses3.Add(item);
						}

						if (reader.LocalName == "ImAddresses3" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "BusinessAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Postal address containers hold PostalAddressAttributedValue children, built
                    // as PersonaPostalAddressAttributedValue objects from the reader alone.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "PostalAddressAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            PersonaPostalAddressAttributedValue item = new PersonaPostalAddressAttributedValue(reader);
                            businessAddresses.Add(item);
                        }

                        if (reader.LocalName == "BusinessAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "HomeAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// HomeAddresses items are appended to homeAddresses in document order.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PostalAddressAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPostalAddressAttributedValue item = new PersonaPostalAddressAttributedValue(reader);
							homeAddresses.Add(item);
						}

						if (reader.LocalName == "HomeAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "OtherAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// OtherAddresses is the third address list; items from one container never
					// appear in another.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "PostalAddressAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PersonaPostalAddressAttributedValue item = new PersonaPostalAddressAttributedValue(reader);
							otherAddresses.Add(item);
						}

						if (reader.LocalName == "OtherAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Titles" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Titles list, filled independently of the single Title string.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							titles.Add(item);
						}

						if (reader.LocalName == "Titles" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Departments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Departments collects StringAttributedValue items; the single Department
					// string is set only by its own branch.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							departments.Add(item);
						}

						if (reader.LocalName == "Departments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CompanyNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// CompanyNames list, independent of CompanyName and CompanyNameSortKey.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							companyNames.Add(item);
						}

						if (reader.LocalName == "CompanyNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Managers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Managers are kept as StringAttributedValue items, not as Mailbox objects.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							managers.Add(item);
						}

						if (reader.LocalName == "Managers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "AssistantNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // AssistantNames uses the string item type like Managers.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            assistantNames.Add(item);
                        }

                        if (reader.LocalName == "AssistantNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Professions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Professions accumulates across repeated containers.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            professions.Add(item);
                        }

                        if (reader.LocalName == "Professions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SpouseNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // SpouseNames list, filled with the string item pattern.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            spouseNames.Add(item);
                        }

                        if (reader.LocalName == "SpouseNames" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Children" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Children is matched as a container name in the types namespace; its items
                    // are StringAttributedValue children, not nested Persona elements.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            StringAttributedValue item = new StringAttributedValue(reader);
                            children.Add(item);
                        }

                        if (reader.LocalName == "Children" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "Schools" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Schools list, filled in document order.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							schools.Add(item);
						}

						if (reader.LocalName == "Schools" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Hobbies" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Hobbies list; an empty container adds nothing.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							hobbies.Add(item);
						}

						if (reader.LocalName == "Hobbies" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "WeddingAnniversaries" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Anniversary values are kept as StringAttributedValue items; unlike
					// CreationTime, no date conversion happens here.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							weddingAnniversaries.Add(item);
						}

						if (reader.LocalName == "WeddingAnniversaries" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Birthdays" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Birthdays are likewise left as attributed strings with no date parsing in
					// this loop.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							birthdays.Add(item);
						}

						if (reader.LocalName == "Birthdays" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Locations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Locations list, apart from the Location string and OfficeLocations.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "StringAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							StringAttributedValue item = new StringAttributedValue(reader);
							locations.Add(item);
						}

						if (reader.LocalName == "Locations" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperties" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ExtendedPropertyAttributedValue children are collected into
					// extendedProperties; this container is the last branch tested in each pass.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "ExtendedPropertyAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ExtendedPropertyAttributedValue item = new ExtendedPropertyAttributedValue(reader);
							extendedProperties.Add(item);
						}

						if (reader.LocalName == "ExtendedProperties" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
						{
							break;
						}

						reader.Read();
					}
				}

                // Runs after whichever branch handled the node, so it looks at where that branch
                // left the reader. The namespace is the caller's startNamespace rather than the
                // fixed types URI, so a Persona element in any other namespace is treated as
                // ordinary content.
                if (reader.LocalName == "Persona" && reader.NamespaceURI == startNamespace)
                {
                    // At the closing Persona tag the loop exits with the reader still on that tag.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement == true)
                    {
                        // When Parse starts on an empty <Persona/>, returning here leaves every
                        // field at its default: strings and objects null, creationTime default,
                        // relevanceScore 0, every list empty. On the start tag of a non-empty
                        // Persona neither case holds and the Read below enters it.
                        return;
                    }
                }

                // Advances one node; after ReadString or a container loop left the reader on an
                // end tag, this steps past it.
                reader.Read();
            }
        }

        #region Properties

        /// <summary>
        /// Null until a PersonaId element is parsed; the getter creates nothing.
        /// </summary>
        private ItemId personaId;

        public ItemId PersonaId
        {
            get { return personaId; }
        }

        /// <summary>
        /// The text fields from here on are null when their element is absent and an empty string
        /// when it holds no text.
        /// </summary>
        private string personaType;

        public string PersonaType
        {
            get { return personaType; }
        }

        private string personaObjectStatus;

        public string PersonaObjectStatus
        {
            get { return personaObjectStatus; }
        }

        /// <summary>
        /// A value type, so a missing or empty CreationTime yields default(DateTime) rather than
        /// null.
        /// </summary>
        private DateTime creationTime;

        public DateTime CreationTime
        {
            get { return creationTime; }
        }

        private string displayNameFirstLastSortKey;

        public string DisplayNameFirstLastSortKey
        {
            get { return displayNameFirstLastSortKey; }
        }

        private string displayNameLastFirstSortKey;

        public string DisplayNameLastFirstSortKey
        {
            get { return displayNameLastFirstSortKey; }
        }

        private string companyNameSortKey;

        public string CompanyNameSortKey
        {
            get { return companyNameSortKey; }
        }

        private string homeCitySortKey;

        public string HomeCitySortKey
        {
            get { return homeCitySortKey; }
        }

        private string workCitySortKey;

        public string WorkCitySortKey
        {
            get { return workCitySortKey; }
        }

        private string displayNameFirstLastHeader;

        public string DisplayNameFirstLastHeader
        {
            get { return displayNameFirstLastHeader; }
        }

        private string displayNameLastFirstHeader;

        public string DisplayNameLastFirstHeader
        {
            get { return displayNameLastFirstHeader; }
        }

        private string displayName;

        public string DisplayName
        {
            get { return displayName; }
        }

        private string displayNameFirstLast;

        public string DisplayNameFirstLast
        {
            get { return displayNameFirstLast; }
        }

        private string displayNameLastFirst;

        public string DisplayNameLastFirst
        {
            get { return displayNameLastFirst; }
        }

        private string fileAs;

        public string FileAs
        {
            get { return fileAs; }
        }

        private string fileAsId;

        public string FileAsId
        {
            get { return fileAsId; }
        }

        private string displayNamePrefix;

        public string DisplayNamePrefix
        {
            get { return displayNamePrefix; }
        }

        private string givenName;

        public string GivenName
        {
            get { return givenName; }
        }

        private string middleName;

        public string MiddleName
        {
            get { return middleName; }
        }

        private string surname;

        public string Surname
        {
            get { return surname; }
        }

        private string generation;

        public string Generation
        {
            get { return generation; }
        }

        private string nickname;

        public string Nickname
        {
            get { return nickname; }
        }

        private string yomiCompanyName;

        public string YomiCompanyName
        {
            get { return yomiCompanyName; }
        }

        private string yomiFirstName;

        public string YomiFirstName
        {
            get { return yomiFirstName; }
        }

        private string yomiLastName;

        public string YomiLastName
        {
            get { return yomiLastName; }
        }

        private string title;

        public string Title
        {
            get { return title;}
        }

        private string department;

        public string Department
        {
            get { return department; }
        }

        private string companyName;

        public string CompanyName
        {
            get { return companyName; }
        }

        private string location;

        public string Location
        {
            get { return location; }
        }

        /// <summary>
        /// Single Mailbox from the EmailAddress element; null when absent, and never added to
        /// EmailAddresses.
        /// </summary>
        private Mailbox emailAddress;

        public Mailbox EmailAddress
        {
            get { return emailAddress; }
        }

        /// <summary>
        /// Created with the object, so the getter never returns null and Parse only appends to it.
        /// </summary>
        private IList<Mailbox> emailAddresses = new List<Mailbox>();

        public IList<Mailbox> EmailAddresses
        {
            // No copy is made, so a caller that clears this list clears it for every other holder
            // of this Persona.
            get { return emailAddresses; }
        }

        /// <summary>
        /// Null unless a PhoneNumber element appears.
        /// </summary>
        private PersonaPhoneNumber phoneNumber;

        public PersonaPhoneNumber PhoneNumber
        {
            get { return phoneNumber; }
        }

        private string imAddress;

        public string ImAddress
        {
            get { return imAddress; }
        }

        private string homeCity;

        public string HomeCity
        {
            get { return homeCity; }
        }

        private string workCity;

        public string WorkCity
        {
            get { return workCity; }
        }

        /// <summary>
        /// 0 when the RelevanceScore element is absent or has no text.
        /// </summary>
        private int relevanceScore;

        public int RelevanceScore
        {
            get { return relevanceScore; }
        }

        /// <summary>
        /// Filled from FolderId children of FolderIds; empty when there are none.
        /// </summary>
        private IList<FolderId> folderIds = new List<FolderId>();

        public IList<FolderId> FolderIds
        {
            get { return folderIds; }
        }

        /// <summary>
        /// Holds one PersonaAttribution per Attribution child, in document order.
        /// </summary>
        private IList<PersonaAttribution> attributions = new List<PersonaAttribution>();

        public IList<PersonaAttribution> Attributions
        {
            get { return attributions; }
        }

        /// <summary>
        /// Declared as IList but backed by List, so callers may Add, Remove or Clear through the
        /// property.
        /// </summary>
        private IList<StringAttributedValue> displayNames = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> DisplayNames
        {
            get { return displayNames; }
        }

        private IList<StringAttributedValue> fileAses = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> FileAses
        {
            get { return fileAses; }
        }

        private IList<StringAttributedValue> fileAsIds = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> FileAsIds
        {
            get { return fileAsIds; }
        }

        private IList<StringAttributedValue> displayNamePrefixes = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> DisplayNamePrefixes
        {
            get { return displayNamePrefixes; }
        }

        private IList<StringAttributedValue> givenNames = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> GivenNames
        {
            get { return givenNames; }
        }

        private IList<StringAttributedValue> middleNames = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> MiddleNames
        {
            get { return middleNames; }
        }

		private IList<StringAttributedValue> surnames = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Surnames
		{
			get { return surnames; }
		}

		private IList<StringAttributedValue> generations = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Generations
		{
			get { return generations; }
		}

		private IList<StringAttributedValue> nicknames = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Nicknames
		{
			get { return nicknames; }
		}

		/// <summary>
		/// Holds StringAttributedValue items only; there is no singular initials string field.
		/// </summary>
		private IList<StringAttributedValue> initials = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Initials
		{
			get { return initials; }
		}

		private IList<StringAttributedValue> yomiCompanyNames = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> YomiCompanyNames
		{
			get { return yomiCompanyNames; }
		}

		private IList<StringAttributedValue> yomiFirstNames = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> YomiFirstNames
		{
			get { return yomiFirstNames; }
		}

		private IList<StringAttributedValue> yomiLastNames = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> YomiLastNames
		{
			get { return yomiLastNames; }
		}

		/// <summary>
		/// The phone lists below start empty and receive one PersonaPhoneNumberAttributedValue per
		/// PhoneNumberAttributedValue child of the matching container.
		/// </summary>
		private IList<PersonaPhoneNumberAttributedValue> businessPhoneNumbers = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> BusinessPhoneNumbers
		{
			get { return businessPhoneNumbers; }
		}

		private IList<PersonaPhoneNumberAttributedValue> businessPhoneNumbers2 = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> BusinessPhoneNumbers2
		{
			get { return businessPhoneNumbers2; }
		}

		private IList<PersonaPhoneNumberAttributedValue> homePhones = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> HomePhones
		{
			get { return homePhones; }
		}

		private IList<PersonaPhoneNumberAttributedValue> homePhones2 = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> HomePhones2
		{
			get { return homePhones2; }
		}

		private IList<PersonaPhoneNumberAttributedValue> mobilePhones = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> MobilePhones
		{
			get { return mobilePhones; }
		}

		private IList<PersonaPhoneNumberAttributedValue> mobilePhones2 = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> MobilePhones2
		{
			get { return mobilePhones2; }
		}

		private IList<PersonaPhoneNumberAttributedValue> assistantPhoneNumbers = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> AssistantPhoneNumbers
		{
			get { return assistantPhoneNumbers; }
		}

		private IList<PersonaPhoneNumberAttributedValue> callbackPhones = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> CallbackPhones
		{
			get { return callbackPhones; }
		}

		private IList<PersonaPhoneNumberAttributedValue> carPhones = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> CarPhones
		{
			get { return carPhones; }
		}

		private IList<PersonaPhoneNumberAttributedValue> homeFaxes = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> HomeFaxes
		{
			get { return homeFaxes; }
		}

		private IList<PersonaPhoneNumberAttributedValue> organizationMainPhones = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> OrganizationMainPhones
		{
			get { return organizationMainPhones; }
		}

		private IList<PersonaPhoneNumberAttributedValue> otherFaxes = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> OtherFaxes
		{
			get { return otherFaxes; }
		}

		private IList<PersonaPhoneNumberAttributedValue> otherTelephones = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> OtherTelephones
		{
			get { return otherTelephones; }
		}

		private IList<PersonaPhoneNumberAttributedValue> otherPhones2 = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> OtherPhones2
		{
			get { return otherPhones2; }
		}

		private IList<PersonaPhoneNumberAttributedValue> pagers = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> Pagers
		{
			get { return pagers; }
		}

		private IList<PersonaPhoneNumberAttributedValue> radioPhones = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> RadioPhones
		{
			get { return radioPhones; }
		}

		private IList<PersonaPhoneNumberAttributedValue> telexNumbers = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> TelexNumbers
		{
			get { return telexNumbers; }
		}

		private IList<PersonaPhoneNumberAttributedValue> tTYTDDPhoneNumbers = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> TTYTDDPhoneNumbers
		{
			get { return tTYTDDPhoneNumbers; }
		}

		private IList<PersonaPhoneNumberAttributedValue> workFaxes = new List<PersonaPhoneNumberAttributedValue>();

		public IList<PersonaPhoneNumberAttributedValue> WorkFaxes
		{
			get { return workFaxes; }
		}

		/// <summary>
		/// The three email lists hold MailboxAttributedValue items, separate from EmailAddresses,
		/// which holds plain Mailbox objects.
		/// </summary>
		private IList<MailboxAttributedValue> emails1 = new List<MailboxAttributedValue>();

		public IList<MailboxAttributedValue> Emails1
		{
			get { return emails1; }
		}

		private IList<MailboxAttributedValue> emails2 = new List<MailboxAttributedValue>();

		public IList<MailboxAttributedValue> Emails2
		{
			get { return emails2; }
		}

		private IList<MailboxAttributedValue> emails3 = new List<MailboxAttributedValue>();

		public IList<MailboxAttributedValue> Emails3
		{
			get { return emails3; }
		}

		private IList<StringAttributedValue> businessHomePages = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> BusinessHomePages
		{
			get { return businessHomePages; }
		}

		private IList<StringAttributedValue> personalHomePages = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> PersonalHomePages
		{
			get { return personalHomePages; }
		}

		private IList<StringAttributedValue> officeLocations = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> OfficeLocations
		{
			get { return officeLocations; }
		}

		private IList<StringAttributedValue> imAddresses = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> ImAddresses
		{
			get { return imAddresses; }
		}

		private IList<StringAttributedValue> imAddresses2 = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> ImAddresses2
		{
			get { return imAddresses2; }
		}

		private IList<StringAttributedValue> imAddresses3 = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> ImAddresses3
		{
			get { return imAddresses3; }
		}

        /// <summary>
        /// The three postal address lists start empty and are filled only from their own
        /// containers.
        /// </summary>
        private IList<PersonaPostalAddressAttributedValue> businessAddresses = new List<PersonaPostalAddressAttributedValue>();

        public IList<PersonaPostalAddressAttributedValue> BusinessAddresses
        {
            get { return businessAddresses; }
        }

		private IList<PersonaPostalAddressAttributedValue> homeAddresses = new List<PersonaPostalAddressAttributedValue>();

		public IList<PersonaPostalAddressAttributedValue> HomeAddresses
		{
			get { return homeAddresses; }
		}

		private IList<PersonaPostalAddressAttributedValue> otherAddresses = new List<PersonaPostalAddressAttributedValue>();

		public IList<PersonaPostalAddressAttributedValue> OtherAddresses
		{
			get { return otherAddresses; }
		}

		private IList<StringAttributedValue> titles = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Titles
		{
			get { return titles; }
		}

		private IList<StringAttributedValue> departments = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Departments
		{
			get { return departments; }
		}

		private IList<StringAttributedValue> companyNames = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> CompanyNames
		{
			get { return companyNames; }
		}

		private IList<StringAttributedValue> managers = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Managers
		{
			get { return managers; }
		}

        private IList<StringAttributedValue> assistantNames = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> AssistantNames
        {
            get { return assistantNames; }
        }

        private IList<StringAttributedValue> professions = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> Professions
        {
            get { return professions; }
        }

        private IList<StringAttributedValue> spouseNames = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> SpouseNames
        {
            get { return spouseNames; }
        }

        private IList<StringAttributedValue> children = new System.Collections.Generic.List<StringAttributedValue>();

        public IList<StringAttributedValue> Children
        {
            get { return children; }
        }

		private IList<StringAttributedValue> schools = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Schools
		{
			get { return schools; }
		}

		private IList<StringAttributedValue> hobbies = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Hobbies
		{
			get { return hobbies; }
		}

		/// <summary>
		/// Anniversaries and birthdays are kept as StringAttributedValue items, not DateTime
		/// values.
		/// </summary>
		private IList<StringAttributedValue> weddingAnniversaries = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> WeddingAnniversaries
		{
			get { return weddingAnniversaries; }
		}

		private IList<StringAttributedValue> birthdays = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Birthdays
		{
			get { return birthdays; }
		}

		private IList<StringAttributedValue> locations = new System.Collections.Generic.List<StringAttributedValue>();

		public IList<StringAttributedValue> Locations
		{
			get { return locations; }
		}

		/// <summary>
		/// Last list filled by Parse; empty when no ExtendedProperties container appears.
		/// </summary>
		private IList<ExtendedPropertyAttributedValue> extendedProperties = new System.Collections.Generic.List<ExtendedPropertyAttributedValue>();

		public IList<ExtendedPropertyAttributedValue> ExtendedProperties
		{
			// Like the other list getters, hands back the live list rather than a copy.
			get { return extendedProperties; }
		}

		#endregion
	}
}
