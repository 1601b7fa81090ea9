/*
 * Represents an Exchange Web Services AcceptSharingInvitation response item in both directions.
 * The reader constructor walks the element's XML node by node and fills item fields from child
 * elements in the Exchange types namespace. ToCreateXml turns the settable fields back into a
 * t:-prefixed XML fragment for a create request. Parsing hands the shared reader to child types
 * such as ItemId, Body and ExtendedProperty at their start tags. The loop then makes one plain
 * Read per pass to reach the next node. Some MAPI extended properties are copied into dedicated
 * fields as they are read, and the HTML body text prefers an HTML Body that was parsed earlier.
 */
using System;
using System.Text;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// No fields are declared here, so every field that Parse and ToCreateXml use comes from
	/// ResponseItem or its bases.
	/// </summary>
	public class AcceptSharingInvitation : ResponseItem
	{		
		/// <summary>
		/// With no reference item id set, ToCreateXml emits no ReferenceItemId element.
		/// </summary>
		public AcceptSharingInvitation()
		{			
		}

		/// <summary>
		/// The id given here is written by ToCreateXml as the last child of the created element.
		/// </summary>
		public AcceptSharingInvitation(ItemId referenceItemId)
		{
			this.referenceItemId = referenceItemId;
		}
		
		/// <summary>
		/// Parse stops only at an AcceptSharingInvitation end tag, or at an empty element of that
		/// name, in the types namespace. The reader should therefore sit on that element's start
		/// tag.
		/// </summary>
		internal AcceptSharingInvitation(XmlTextReader reader)
		{ 		
			Parse(reader);
		}

		/// <summary>
		/// Each pass tests the current node against the known child names and lets the matching
		/// branch read it. It then checks for this element's closing node before advancing.
		/// Elements with unknown names are passed over by the Read at the bottom.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{				
				if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ItemId is reused for three differently named elements (ItemId,
					// ReferenceItemId and ConversationId), so the element name is passed along
					// with the reader.
					itemId = new ItemId(reader, "ItemId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					parentId = new FolderId(reader, "ParentFolderId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					// For XmlTextReader, ReadString returns the element's text and leaves the
					// reader on its end tag. An empty element gives an empty string.
					itemClass = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					subject = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					mimeContent = new MimeContent(reader.ReadString());
				}
				else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					// Empty text leaves sensitivity unchanged instead of passing an empty string
					// to the enum parser. The other enum, int and bool fields below follow the
					// same pattern.
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						sensitivity = EnumUtil.ParseSensitivity(item);
					}
				}	
				else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					body = new Body(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Collects attachments until the Attachments end tag. For an empty
					// <Attachments/>, IsEmptyElement is true on the first pass, so the loop stops
					// at once.
					while (true)
					{
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {							
							FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
							// Both attachment kinds go into one list, in document order.
							attachments.Add(attachment);
						}
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {							
							ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
							attachments.Add(attachment);
						}

                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" &&
                            (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{							
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item =reader.ReadString();

					if (item != null && item.Length > 0)
					{
						// int.Parse throws FormatException on non-numeric text and
						// OverflowException above 2147483647.
						size = int.Parse(item);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {							
							string value = reader.ReadString();
							// Each String child adds one entry, so empty strings and duplicates
							// are kept.
							categories.Add(value);
						}

                        if (reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" &&
                            (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						importance = EnumUtil.ParseImportance(item);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();
					// There is no emptiness check here, so empty DateTimeCreated text goes
					// straight to Util.ParseDateTime. The same holds for the other date fields.
					createdTime = Util.ParseDateTime(item);
				}
				else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						// bool.Parse accepts "true" or "false" in any letter case and throws on
						// anything else, so "1" fails.
						hasAttachments = bool.Parse(item);
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					culture = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();
					reminderDueBy = Util.ParseDateTime(item);
				}
				else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						reminderIsSet = bool.Parse(item);
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						reminderMinutesBeforeStart = int.Parse(item);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Fills the same field that the second constructor sets and that ToCreateXml
					// writes.
					referenceItemId = new ItemId(reader, "ReferenceItemId");					
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						isAssociated = bool.Parse(item);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					webClientEditFormQueryString = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					webClientReadFormQueryString = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					conversationId = new ItemId(reader, "ConversationId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					storeEntryId = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					uniqueBody = new Body(reader, "UniqueBody");
				}
				else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					effectiveRights = new EffectiveRights(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					lastModifierName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();
					lastModifiedTime = Util.ParseDateTime(item);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					flag = new Flag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					instanceKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The PolicyTag element is stored in retentionTag, and ToCreateXml writes it
					// back under the PolicyTag name.
					retentionTag = new RetentionTag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					archiveTag = new RetentionTag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();	
					retentionDate = Util.ParseDateTime(item);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					preview = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						nextPredictedAction = EnumUtil.ParsePredictedMessageAction(item);
					}
				}	
				else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						// GroupingAction uses the same enum parser as NextPredictedAction.
						groupingAction = EnumUtil.ParsePredictedMessageAction(item);
					}
				}	
				else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						blockStatus = bool.Parse(item);
					}
				}					
				else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						hasBlockedImages = bool.Parse(item);
					}
				}	
				else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					textBody = new Body(reader, "TextBody");
				}
				else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						iconIndex = EnumUtil.ParseIconIndex(item);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Only properties addressed by a PropertyTag are checked against the six known
					// MAPI properties; properties addressed any other way go to the list alone.
					ExtendedProperty extendedProperty = new ExtendedProperty(reader);					
				
					if (extendedProperty.PropertyPath is PropertyTag)
					{
						PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath;

						// Both tag and type must match, so the same tag number with another
						// property type is only added to the list.
						if (propertyTag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && propertyTag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
						{
							displayName = extendedProperty.Value;
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							entryId = extendedProperty.Value;
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
						{
							searchKey = extendedProperty.Value;
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_HTML.Tag && propertyTag.Type == MapiPropertyTag.PR_HTML.Type)
						{
							// An HTML Body read earlier in the stream wins over this property. If
							// the Body element comes after this ExtendedProperty, body is still
							// null here, so the decoded property value is used.
							if (body != null && body.Type == BodyType.HTML)
							{
								bodyHtmlText = body.Text;
							}
							else if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								// Convert.FromBase64String throws FormatException on text that is
								// not valid base64. The decoded bytes are read as UTF-8.
								byte[] bytes = Convert.FromBase64String(extendedProperty.Value);
								bodyHtmlText =  Encoding.UTF8.GetString(bytes, 0, bytes.Length);;
							}						
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_BODY.Tag && propertyTag.Type == MapiPropertyTag.PR_BODY.Type)
						{						
							bodyPlainText = extendedProperty.Value;
						}
						else if (propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							comment = extendedProperty.Value;
						}
					}
					// Every extended property is added here, including those already copied into a
					// dedicated field above.
					extendedProperties.Add(extendedProperty);
				}

                // Break on this element's own end tag. Return for an empty element, because it has
                // no end tag to wait for.
                if (reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

				// Advances to the next node after any branch has finished with the current one.
				reader.Read();
			}			
		}
		
		/// <summary>
		/// Builds the create-request XML by string concatenation in a fixed element order and
		/// leaves out fields that are not set. Text values pass through Util.EncodeEscapeCharacters
		/// before they are placed between tags.
		/// </summary>
		internal override string ToCreateXml()
		{
			string xml = "<t:AcceptSharingInvitation>";
			
			if (itemClass != null)			    
			{
                xml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
			}

			if (subject != null)			    
			{
                xml += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
			}
			
			// Sensitivity.None is treated as not set and left out. Importance.None is handled the
			// same way below.
			if (sensitivity != Independentsoft.Exchange.Sensitivity.None)
			{
				xml += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
			}
			
			if (body != null)
			{
				xml += body.ToXml();
			}
			
			// An empty list writes no Categories element. Null entries are skipped, so a list
			// holding only nulls yields an empty t:Categories element.
			if (categories.Count > 0)
			{
				xml += "<t:Categories>";

				for (int i = 0; i < categories.Count; i++)
				{
					if (categories[i] != null)
					{
						xml += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
					}
				}

				xml += "</t:Categories>";
			}
			
			if (importance != Independentsoft.Exchange.Importance.None)
			{
				xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
			}
			
			// displayName and comment are written as MAPI extended properties, not as elements,
			// and they come before the entries in extendedProperties.
			if (displayName != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
				xml = xml + extendedProperty.ToString();
			}
			
			if (comment != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
				xml = xml + extendedProperty.ToString();
			}

			for (int i = 0; i < extendedProperties.Count; i++)
			{
				// Each entry's ToString supplies its own XML.
				xml = xml + extendedProperties[i].ToString();								
			}
			
			if (flag != null)
			{
				xml += flag.ToXml();
			}					
			
			if (retentionTag != null)
			{
				xml += retentionTag.ToXml("PolicyTag");
			}
			
			if (archiveTag != null)
			{
                xml += archiveTag.ToXml("ArchiveTag");
			}
			
			// DateTime.MinValue means the date is unset. Any later value is converted to UTC and
			// written with millisecond precision and a trailing Z.
			if (retentionDate.CompareTo(DateTime.MinValue) > 0)
			{
				xml += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
			}

			// The reference item id comes after every item element.
			if (referenceItemId != null)
			{
				// The full element name, prefix included, is passed here, while RetentionTag.ToXml
				// above receives bare names.
				xml += referenceItemId.ToXml("t:ReferenceItemId");
			}
			
			xml += "</t:AcceptSharingInvitation>";
			return xml;
		}
	}
}
