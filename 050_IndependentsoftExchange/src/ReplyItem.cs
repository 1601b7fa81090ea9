/*
 * Reads a reply-to-item element from an Exchange Web Services response into the fields of the base
 * type, and writes those fields back out as a ReplyToItem element for a create request. Parsing is
 * one forward pass over an XmlTextReader: each start element in the types namespace is matched by
 * local name, and the matching branch lets a child parser or ReadString consume it. The pass ends
 * at the closing ReplyToItem. ToCreateXml builds its output by string concatenation in a fixed
 * element order. It writes only values that differ from their unset defaults, and only a subset of
 * what Parse can fill. ToString shows the subject when there is one.
 */
using System;
using System.Text;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a reply response to An email message. Specify the response body in the NewBodyContent attribute or a custom server script or rule.
	/// </summary>
	public class ReplyItem : MessageResponse
	{
		/// <summary>
		/// Initializes an instance of ReplyItem object.
		/// </summary>
		public ReplyItem()
		{ 
		}
		
		/// <summary>
		/// Initializes an instance of ReplyItem object.
		/// </summary>
		/// <param name="referenceItemId">Represents a reference item identifier</param>
		public ReplyItem(ItemId referenceItemId)
		{
			// Records only the item being replied to. ToCreateXml writes it as t:ReferenceItemId,
			// so any other content has to be set on the object before serializing.
			this.referenceItemId = referenceItemId;
		}
		
		/// <summary>
		/// The reader must be positioned on the ReplyToItem element or inside it, because Parse
		/// keeps reading until that element's end tag or a self-closing ReplyToItem.
		/// </summary>
		internal ReplyItem(XmlTextReader reader)
		{			
			Parse(reader);
		}
		
		private void Parse(XmlTextReader reader)
		{
			// Each iteration tests the current node against the known names, lets at most one
			// branch consume it, then checks for the end of ReplyToItem before advancing with
			// Read. Nodes that match no branch are passed over one Read at a time. A self-closing
			// ReplyToItem breaks on the first iteration and leaves every field at its default.
			while(true)
			{				
				if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The element name is handed to ItemId so its parser knows which end tag
					// closes the element it is reading.
					itemId = new ItemId(reader, "ItemId");			
				}	
				else if(reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					parentId = new FolderId(reader, "ParentFolderId");			
				}									
				else if(reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString gathers the element's text and stops at the next markup. The Read
					// at the bottom of the loop then moves on, so each branch consumes exactly one
					// element.
					itemClass = reader.ReadString();			
				}				
				else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					subject = reader.ReadString();			
				}	
				else if(reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					mimeContent = new MimeContent(reader.ReadString());
				}
				else if(reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					// Empty text skips the enum parse and leaves sensitivity at its default. This
					// empty check is repeated for every numeric, Boolean and enum element below.
					if(sValue != null && sValue.Length > 0)
					{					
						sensitivity = EnumUtil.ParseSensitivity(sValue);				
					}
				}							
				else if(reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The Body parser reads the element itself. It is the same Body that the
					// PR_HTML branch further down may reuse.
					body = new Body(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Inner loop for the Attachments element. FileAttachment and ItemAttachment
					// children are appended to the single attachments list in document order, and
					// any other node is skipped. The loop leaves the reader on the Attachments end
					// tag, or on the element itself when it is self-closing.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							FileAttachmentInfo item0 = new FileAttachmentInfo(reader);
							attachments.Add(item0);		
						}					
						else if(reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ItemAttachmentInfo item0 = new ItemAttachmentInfo(reader);
							attachments.Add(item0);		
						}
					
						// The exit test runs after the child tests, so a self-closing Attachments
						// element breaks on the first pass instead of reading into the following
						// siblings.
						if(reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}					
				}
				else if(reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						// Int32.Parse throws FormatException on text such as "12kB" and
						// OverflowException on a value like "3000000000". Only empty text is
						// skipped.
						size = Int32.Parse(sValue);				
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						// Each String child adds one category, and repeated values are kept as
						// separate entries.
						if(reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string item0 = reader.ReadString();
							categories.Add(item0);	
						}		
					
						if(reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}					
				}			
				else if(reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{
						importance = EnumUtil.ParseImportance(sValue);					
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();								
					// The date text goes to Util.ParseDateTime without the empty check the numeric
					// branches use.
					createdTime = Util.ParseDateTime(sValue);					
				}		
				else if(reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						// Boolean.Parse accepts "true" or "false" in any letter case. A value such
						// as "1" throws FormatException.
						hasAttachments = Boolean.Parse(sValue);				
					}
				}		
				else if(reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					culture = reader.ReadString();					
				}							
				else if(reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();								
					reminderDueBy = Util.ParseDateTime(sValue);					
				}	
				else if(reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						reminderIsSet = Boolean.Parse(sValue);				
					}
				}	
				else if(reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						reminderMinutesBeforeStart = Int32.Parse(sValue);				
					}
				}							
				else if(reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					while(true)
					{
						// Each Mailbox child becomes a Mailbox appended to toRecipients in
						// document order. The Cc and Bcc loops below follow the same pattern into
						// their own lists.
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox item0 = new Mailbox(reader);
							toRecipients.Add(item0);		
						}
					
						if(reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}		
				else if(reader.IsStartElement() && reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox item0 = new Mailbox(reader);
							ccRecipients.Add(item0);		
						}
					
						if(reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}		
				else if(reader.IsStartElement() && reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox item0 = new Mailbox(reader);
							bccRecipients.Add(item0);		
						}
					
						if(reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}									
				else if(reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						isReadReceiptRequested = Boolean.Parse(sValue);				
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						isDeliveryReceiptRequested = Boolean.Parse(sValue);				
					}
				}		
				else if(reader.IsStartElement() && reader.LocalName == "NewBodyContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Read with its own element name, so this Body stops at the NewBodyContent end
					// tag. It is kept apart from body and is written back by ToNewBodyContentXml.
					newBody = new Body(reader, "NewBodyContent");
				}				
				else if(reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					from = new Mailbox(reader);			
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					receivedBy = new Mailbox(reader);			
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					receivedRepresenting = new Mailbox(reader);			
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Read back into the same field that the public constructor sets.
					referenceItemId = new ItemId(reader, "ReferenceItemId");			
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						isAssociated = Boolean.Parse(sValue);				
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					webClientEditFormQueryString = reader.ReadString();				
				}
				else if(reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					webClientReadFormQueryString = reader.ReadString();				
				}
				else if(reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					conversationId = new ItemId(reader, "ConversationId");						
				}
				else if(reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					storeEntryId = reader.ReadString();			
				}
				else if(reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					uniqueBody = new Body(reader, "UniqueBody");			
				}									
				else if(reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					effectiveRights = new EffectiveRights(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					lastModifierName = reader.ReadString();				
				}
				else if(reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();								
					lastModifiedTime =  Util.ParseDateTime(sValue);					
				}					
				else if(reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					flag = new Flag(reader);
				}				
				else if(reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					instanceKey = reader.ReadString();			
				}
				else if(reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// PolicyTag and ArchiveTag share the RetentionTag type, and ToCreateXml writes
					// them under those two element names again.
					retentionTag = new RetentionTag(reader);	
				}
				else if(reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					archiveTag = new RetentionTag(reader);	
				}
				else if(reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();
					retentionDate =  Util.ParseDateTime(sValue);					
				}
				else if(reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					preview = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{
						// NextPredictedAction and GroupingAction are both parsed with
						// ParsePredictedMessageAction.
						nextPredictedAction = EnumUtil.ParsePredictedMessageAction(sValue);					
					}						
				}						
				else if(reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{
						groupingAction = EnumUtil.ParsePredictedMessageAction(sValue);					
					}						
				}	
				else if(reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						blockStatus = Boolean.Parse(sValue);				
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();

					if(sValue != null && sValue.Length > 0)
					{					
						hasBlockedImages = Boolean.Parse(sValue);				
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					textBody = new Body(reader, "TextBody");			
				}
				else if(reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sValue = reader.ReadString();
					
					if(sValue != null && sValue.Length > 0)
					{
						iconIndex = EnumUtil.ParseIconIndex(sValue);					
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Every ExtendedProperty is appended to extendedProperties. When its path is a
					// PropertyTag whose tag and type both equal one of the well-known MAPI tags
					// tested below, the value is also copied into a dedicated field.
					ExtendedProperty item0 = new ExtendedProperty(reader);

					if(item0.PropertyPath is PropertyTag)
					{
						PropertyTag propertyTag = (PropertyTag)item0.PropertyPath;
			
						if(propertyTag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag  && propertyTag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
						{
							displayName = item0.Value;					
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							entryId = item0.Value;
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
						{
							searchKey = item0.Value;
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_HTML.Tag && propertyTag.Type == MapiPropertyTag.PR_HTML.Type)
						{
							// A Body already parsed as HTML takes priority over the property
							// value. This depends on element order: if the ExtendedProperty comes
							// before Body in the response, body is still null here and the
							// property value is decoded instead.
							if(body != null && body.Type == BodyType.HtmlText)
							{
								bodyHtmlText = body.Text;
							}
							else
							{
								string sValue = item0.Value;

								if(sValue != null && sValue.Length > 0)
								{										
									// The property value is base64 text. Its bytes are decoded as
									// UTF-8, and malformed base64 makes Convert.FromBase64String
									// throw FormatException.
									byte[] data = Convert.FromBase64String(sValue);
									bodyHtmlText = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
								}
							}
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_BODY.Tag && propertyTag.Type == MapiPropertyTag.PR_BODY.Type)
						{
							bodyPlainText = item0.Value;
						}
						else if(propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag   && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							comment = item0.Value;					
						}
					}
					
					extendedProperties.Add(item0);						
				}

				// Only the ReplyToItem end tag, or a self-closing ReplyToItem, stops the loop.
				// Nested elements of other names never end parsing.
				if(reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
				{
					break;
				}
				
				reader.Read();
			}
		}
		
		/// <summary>
		/// Each element is written with the t: prefix, so the surrounding request has to bind that
		/// prefix to the types namespace. The order of the appends below is the child order in the
		/// output, and moving one changes the request. Server-side values that Parse reads, such as
		/// the item id, size and created time, are never written.
		/// </summary>
		internal override string ToCreateXml()
		{
			string value = "<t:ReplyToItem>";			
			
			if(itemClass != null)
			{
				// Free-text values pass through Util.EncodeEscapeCharacters before they are placed
				// between tags, and the same is done for categories.
				value += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
			}
			
			if(subject != null)
			{
				value += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
			}
			
			// Sensitivity.None, and Importance.None below, stand for unset and suppress their
			// elements.
			if(sensitivity != Sensitivity.None)
			{
				value += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
			}
			
			if(body != null)
			{				
				// Body writes its own element here, separately from the NewBodyContent that
				// newBody adds near the end.
				value += body.ToXml();
			}

			// Null entries are skipped. A list holding only nulls still produces an empty
			// Categories element, because the test is on Count.
			if(categories.Count > 0)
			{
				value += "<t:Categories>";
    
				for(int i = 0; i < categories.Count; i++)
				{
					if(categories[i] != null)
					{
						value += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
					}       
				}

				value += "</t:Categories>";
			}
			
			if(importance != Importance.None)
			{
				value += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
			}

			if(displayName != null)
			{
				// displayName and comment are not written as plain elements. They are wrapped as
				// extended properties under the PR_DISPLAY_NAME and PR_COMMENT tags, mirroring how
				// Parse picks them out.
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
				value += extendedProperty.ToString();
			}
			
			if(comment != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);								
				value += extendedProperty.ToString();
			}

			// Each entry in extendedProperties is written after the two tag-built properties, in
			// list order.
			for(int i = 0; i < extendedProperties.Count; i++)
			{						
				value += extendedProperties[i].ToString();
			}

			if(flag != null)
			{
				value += flag.ToXml();		
			}

			if(retentionTag != null)
			{
				value += retentionTag.ToXml("PolicyTag");		
			}

			if(archiveTag != null)
			{
				value += archiveTag.ToXml("ArchiveTag");		
			}

			// DateTime.MinValue, the default, means unset. Any later value is converted to UTC and
			// written with three fractional-second digits and a trailing Z, in invariant culture,
			// so the output does not change with the thread's culture.
			if(retentionDate.CompareTo(DateTime.MinValue) > 0)
			{
				value += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
			}			

			// The recipient lists are written only when non-empty, each Mailbox wrapped as
			// t:Mailbox inside its list element.
			if(toRecipients.Count > 0)
			{
				value += "<t:ToRecipients>";
    
				for(int i = 0; i < toRecipients.Count; i++)
				{
					value += toRecipients[i].ToXml("t:Mailbox");       
				}

				value += "</t:ToRecipients>";
			}
					
			if(ccRecipients.Count > 0)
			{
				value += "<t:CcRecipients>";
    
				for(int i = 0; i < ccRecipients.Count; i++)
				{
					value += ccRecipients[i].ToXml("t:Mailbox");       
				}

				value += "</t:CcRecipients>";
			}

			if(bccRecipients.Count > 0)
			{
				value += "<t:BccRecipients>";
    
				for(int i = 0; i < bccRecipients.Count; i++)
				{
					value += bccRecipients[i].ToXml("t:Mailbox");       
				}

				value += "</t:BccRecipients>";
			}
			
			// These two flags appear only when true. A false value is left out rather than written
			// as false.
			if(isReadReceiptRequested)
			{
				value += "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
			}
			
			if(isDeliveryReceiptRequested)
			{
				value += "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
			}

			if(from != null)
			{
				// The sender is a single Mailbox wrapped in a From element.
				value += "<t:From>" + from.ToXml("t:Mailbox") + "</t:From>";
			}

			if(referenceItemId != null)
			{
				// With the ItemId constructor and nothing else set, this reference and the wrapper
				// tags are the whole output.
				value += referenceItemId.ToXml("t:ReferenceItemId");
			}					

			if(newBody != null)
			{						
				// The reply text goes out through ToNewBodyContentXml, distinct from the Body
				// element written earlier from body.
				value += newBody.ToNewBodyContentXml();
			}			

			value += "</t:ReplyToItem>";
			
			return value;
		}

		/// <summary>
		/// Gets a string that represents the current object.
		/// </summary>		
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{			
			// A null subject falls back to the base ToString. An empty subject is returned as is.
			if(subject != null)
			{
				return subject;
			}
			return base.ToString ();
		}
	}
}
