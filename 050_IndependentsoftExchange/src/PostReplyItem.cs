/*
 * Represents a post reply item that can be read from an Exchange Web Services XML response and
 * written back as XML for creating a new item. The internal reader constructor hands the reader to
 * Parse, which walks forward node by node and fills the item fields inherited from ResponseItem,
 * plus this class's own newBody. ToCreateXml goes the other way: it concatenates the writable
 * fields that are set, in a fixed order, into a t:PostReplyItem element. The two directions are
 * not symmetric, because read-only values such as ItemId, Size or DateTimeCreated are parsed but
 * never written.
 */
using System;

namespace Independentsoft.Exchange
{
	public class PostReplyItem : ResponseItem
	{
		/// <summary>
		/// The new body content of the reply. Parse fills it from NewBodyContent, and ToCreateXml
		/// writes it through ToNewBodyContentXml as the last child element; null means the element
		/// is left out.
		/// </summary>
		private Body              	 newBody;
		
		public PostReplyItem() : base()
		{ 
		}

		/// <summary>
		/// Sets only the reference item id, which ToCreateXml later emits as t:ReferenceItemId. The
		/// parameterless base constructor still runs implicitly, even though it is not named here.
		/// </summary>
		public PostReplyItem(ItemId referenceItemId)
		{
			this.referenceItemId = referenceItemId;
		}

		/// <summary>
		/// Reads the item straight from a reader, so Parse decides where the reader is left: on the
		/// PostReplyItem end element, or on the start element itself if that element is empty.
		/// </summary>
		internal PostReplyItem(System.Xml.XmlTextReader reader) : base()
		{			
			Parse(reader);
		}            
		
        /// <summary>
        /// Each pass compares the current node with every known element name in the types
        /// namespace, lets the matching branch consume that element, checks for the end of
        /// PostReplyItem, and then advances one node. Unknown elements and their contents are
        /// simply stepped over one node at a time.
        /// </summary>
        private void Parse(System.Xml.XmlTextReader reader)
		{
			// Only a PostReplyItem end element in the types namespace ends the loop, so an element
			// with the same local name in another namespace does not stop parsing.
			while(!(reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && reader.NodeType == System.Xml.XmlNodeType.EndElement))
			{ 
				if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.itemId = new ItemId(reader,"ItemId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.parentId = new FolderId(reader,"ParentFolderId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					// ReadString returns the element's text, which is an empty string rather than
					// null for an empty element. The string fields read this way can therefore end
					// up empty even when the element is present.
					this.itemClass = reader.ReadString();			
				}
				else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.subject = reader.ReadString();			
				}
				else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.mimeContent = new MimeContent(reader.ReadString());			
				}
				else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					// An empty value is skipped, so the field keeps whatever value it already had.
					// This same length check guards the Size, Importance, Boolean and enum
					// branches further down; Boolean.Parse and Int32.Parse still throw if a
					// non-empty value cannot be parsed.
					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.sensitivity = EnumUtil.ParseSensitivity(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.body = new Body(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The inner loop stops at the Attachments end element, or at once for an empty
					// t:Attachments element, which adds nothing. Each attachment info constructor
					// consumes its own element, and the Read at the bottom steps to the next
					// sibling; any other child node is skipped.
					while(!(reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement)))
					{ 
						if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							FileAttachmentInfo fileAttachment = new FileAttachmentInfo(reader);
							this.attachments.Add(fileAttachment);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ItemAttachmentInfo itemAttachment = new ItemAttachmentInfo(reader);
							this.attachments.Add(itemAttachment);
						}
						
						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.size = Int32.Parse(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Every String child is appended in document order, so duplicate category
					// names are kept. An empty t:Categories element leaves the list unchanged.
					while(!(reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement)))
					{ 
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{ 
							string value = reader.ReadString();
							this.categories.Add(value);
						}
						
						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null  && xmlValue.Length > 0)
					{
						this.importance = EnumUtil.ParseImportance(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					// Unlike the guarded branches, this value goes to Util.ParseDateTime even when
					// it is empty; the ReminderDueBy, LastModifiedTime and RetentionDate branches
					// do the same.
					string xmlValue = reader.ReadString();
					this.createdTime = Util.ParseDateTime(xmlValue);
				}
				else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.hasAttachments = Boolean.Parse(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.culture = reader.ReadString();
				}		
				else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();
					this.reminderDueBy = Util.ParseDateTime(xmlValue);
				}
				else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.reminderIsSet = Boolean.Parse(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.reminderMinutesBeforeStart = Int32.Parse(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "NewBodyContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					// The element name is passed so that Body reads NewBodyContent rather than its
					// default element.
					this.newBody = new Body(reader, "NewBodyContent");
				}
				else if (reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.referenceItemId = new ItemId(reader,"ReferenceItemId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.isAssociated = Boolean.Parse(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.webClientEditFormQueryString = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.webClientReadFormQueryString = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.conversationId = new ItemId(reader,"ConversationId");
				}
				else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.storeEntryId = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.uniqueBody = new Body(reader, "UniqueBody");
				}
				else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.effectiveRights = new EffectiveRights(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.lastModifierName = reader.ReadString();
				}	
				else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			
					this.lastModifiedTime = Util.ParseDateTime(xmlValue);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.flag = new Flag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.instanceKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.retentionTag = new RetentionTag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.archiveTag = new RetentionTag(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			
					this.retentionDate = Util.ParseDateTime(xmlValue);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.preview = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.nextPredictedAction = EnumUtil.ParsePredictedMessageAction(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.groupingAction = EnumUtil.ParsePredictedMessageAction(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.blockStatus = Boolean.Parse(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.hasBlockedImages = Boolean.Parse(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					this.textBody = new Body(reader, "TextBody");
				}
				else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					string xmlValue = reader.ReadString();			

					if (xmlValue != null && xmlValue.Length > 0)
					{
						this.iconIndex = EnumUtil.ParseIconIndex(xmlValue);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{ 
					// Every extended property is kept in extendedProperties. Those whose path is a
					// PropertyTag matching both the tag and the type of a known MAPI property are
					// also copied into the named field.
					ExtendedProperty extendedProperty = new ExtendedProperty(reader);
					
					if (extendedProperty.PropertyPath is PropertyTag)
					{
						PropertyTag p = (PropertyTag)extendedProperty.PropertyPath;

						if (p.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && p.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
						{
							this.displayName = extendedProperty.Value;
						}
						else if (p.Tag == MapiPropertyTag.PR_ENTRYID.Tag && p.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							this.entryId = extendedProperty.Value;
						}
						else if (p.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && p.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
						{
							this.searchKey = extendedProperty.Value;
						}
						else if (p.Tag == MapiPropertyTag.PR_HTML.Tag && p.Type == MapiPropertyTag.PR_HTML.Type)
						{
                            //some servers doesn't return value in CDATA. body.Content returns only first part of the value
                            if (this.body != null && this.body.Type == Independentsoft.Exchange.BodyType.HTML)
                            {
                                // This branch depends on element order: it uses the parsed body
                                // only if Body came before this extended property and has the HTML
                                // type. Otherwise the base64 fallback below is used.
                                this.bodyHtmlText = this.body.Text;
                            }
                            else
                            {
                                string val = extendedProperty.Value;

                                if (val != null && val.Length > 0)
                                {
                                    // The value is treated as base64 text encoded as UTF-8. A
                                    // non-empty value that is not valid base64 makes
                                    // Convert.FromBase64String throw a FormatException, while an
                                    // empty value leaves bodyHtmlText unchanged.
                                    byte[] Binary = Convert.FromBase64String(val);
                                    this.bodyHtmlText = System.Text.Encoding.UTF8.GetString(Binary, 0, Binary.Length);
                                }
                            }
						}
						else if (p.Tag == MapiPropertyTag.PR_BODY.Tag && p.Type == MapiPropertyTag.PR_BODY.Type)
						{
							this.bodyPlainText = extendedProperty.Value;
						}
						else if (p.Tag == MapiPropertyTag.PR_COMMENT.Tag && p.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							this.comment = extendedProperty.Value;
						}
					}
                   
					this.extendedProperties.Add(extendedProperty);
				}
                
				// The loop condition is only checked after Read, so this check stops parsing while
				// the reader still sits on the closing PostReplyItem node. An empty
				// t:PostReplyItem element produces no end node at all, so it returns immediately
				// with all fields at their defaults instead of reading past the item.
				if (reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						return;
					}
                }
				
				// This advance also moves past the last node that a branch's reader call left
				// current.
				reader.Read();
			}	  
		}

		/// <summary>
		/// Builds the element by plain string concatenation, with the t: prefix on every element.
		/// Elements are written in this order: ItemClass, Subject, Sensitivity, Body, Categories,
		/// Importance, extended properties, Flag, PolicyTag, ArchiveTag, RetentionDate,
		/// ReferenceItemId and NewBodyContent. A field that is null, None or at its minimum value
		/// is left out.
		/// </summary>
		internal override string ToCreateXml()
		{
			string xml = "<t:PostReplyItem>";

			if (this.itemClass != null)
			{
				// Text values go through Util.EncodeEscapeCharacters before being embedded, so
				// markup characters in the class name, subject or categories do not break the XML.
				xml = xml + "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";  
			}

			if (this.subject != null)
			{
				xml = xml + "<t:Subject>" + Util.EncodeEscapeCharacters(this.subject) + "</t:Subject>";
			}

			// Sensitivity.None marks the value as unset, so no element is written; Importance.None
			// below works the same way.
			if (this.sensitivity != Sensitivity.None)
			{
				xml = xml + "<t:Sensitivity>" + EnumUtil.ParseSensitivity(this.sensitivity) + "</t:Sensitivity>";
			}

			if (this.body != null)
			{
				xml = xml + this.body.ToXml();
			}

            // Null entries are skipped, but the wrapper is still written once the list is
            // non-empty. For example, the list ["Red", null] yields
            // <t:Categories><t:String>Red</t:String></t:Categories>, and a list holding only nulls
            // yields an empty t:Categories element.
            if (this.categories.Count > 0)
            {
                xml = xml + "<t:Categories>";	

                for (int i = 0; i < this.categories.Count; i++)
                {
                    if (this.categories[i] != null)
                    {
                        xml = xml + "<t:String>" + Util.EncodeEscapeCharacters(this.categories[i]) + "</t:String>";
                    }
                }

                xml = xml + "</t:Categories>";
            }

			if (this.importance != Importance.None)
			{
				xml = xml + "<t:Importance>" + EnumUtil.ParseImportance(this.importance) + "</t:Importance>";
			}

			if (this.displayName != null)
			{
				// The display name and the comment are not item elements, so each is wrapped as a
				// MAPI extended property and serialized through ExtendedProperty.ToString.
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
				xml = xml + extendedProperty.ToString();
			}

			if (this.comment != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
				xml = xml + extendedProperty.ToString();
			}

			// Every stored extended property is written as well, including the ones Parse
			// collected from a response.
			for (int i=0; i< this.extendedProperties.Count; i++)
			{
				xml = xml + this.extendedProperties[i].ToString();
			}

			if (this.flag != null)
            {
				xml = xml + this.flag.ToXml();
			}

			if (this.retentionTag != null)
			{
				xml = xml + this.retentionTag.ToXml("PolicyTag");
			}

            if (this.archiveTag != null)
            {
				xml = xml + this.archiveTag.ToXml("ArchiveTag");
			}

			// DateTime.MinValue means no retention date was set. Any other value is converted to
			// UTC and written with millisecond precision and a Z suffix, using the invariant
			// culture so the separators do not depend on the current locale.
			if (this.retentionDate > DateTime.MinValue)
			{
				xml = xml + "<t:RetentionDate>" + this.retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
			}

			// The reference item id and the new body content come after every item element.
			if (this.referenceItemId != null)
			{
				// The ItemId serializer is given the full prefixed element name, whereas the
				// retention tags above are given unprefixed names.
				xml = xml + this.referenceItemId.ToXml("t:ReferenceItemId");
			}

			if (this.newBody != null)
			{
				xml = xml + this.newBody.ToNewBodyContentXml();
			}

			xml = xml + "</t:PostReplyItem>";

			return xml;
		}

		/// <summary>
		/// Returns the subject whenever it is not null, even if it is empty; only a null subject
		/// falls back to the base representation.
		/// </summary>
		public override string ToString()
		{
			if (subject != null)
			{
				return subject;
			}
			else
			{
				return base.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the body written as NewBodyContent when the reply is created; setting it to
		/// null leaves that element out of ToCreateXml.
		/// </summary>
		public Body NewBody
		{
			get
			{
				return newBody;
			}
			set
			{
				newBody = value;
			}
		}
	}
}
