using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies an item property.
	/// </summary>
	public class ItemPropertyPath
	{
		/// <summary>
		/// Specifies the item identifier.
		/// </summary>
		[Obsolete("Use ItemId")]
		public static readonly UnindexedPropertyPath Id;

		/// <summary>
		/// Specifies the item identifier.
		/// </summary>
		public static readonly UnindexedPropertyPath ItemId;

		/// <summary>
		/// Specifies the parent folder identifier.
		/// </summary>
		public static readonly UnindexedPropertyPath ParentId;

		/// <summary>
		/// Specifies the item class.
		/// </summary>
		public static readonly UnindexedPropertyPath ItemClass;

		/// <summary>
		/// Specifies the subject.
		/// </summary>
		public static readonly UnindexedPropertyPath Subject;

		/// <summary>
		/// Specifies the MIME content.
		/// </summary>
		public static readonly UnindexedPropertyPath MimeContent;

		/// <summary>
		/// Specifies the sensitivity.
		/// </summary>
		public static readonly UnindexedPropertyPath Sensitivity;

		/// <summary>
		/// Specifies the body.
		/// </summary>
		public static readonly UnindexedPropertyPath Body;

		/// <summary>
		/// Specifies item attachments.
		/// </summary>
		public static readonly UnindexedPropertyPath Attachments;

		/// <summary>
		/// Specifies the size.
		/// </summary>
		public static readonly UnindexedPropertyPath Size;

		/// <summary>
		/// Specifies the categories.
		/// </summary>
		public static readonly UnindexedPropertyPath Categories;

		/// <summary>
		/// Specifies the importance.
		/// </summary>
		public static readonly UnindexedPropertyPath Importance;

		/// <summary>
		/// Specifies the created time.
		/// </summary>
		public static readonly UnindexedPropertyPath CreatedTime;

		/// <summary>
		/// Specifies whether an item has attachments.
		/// </summary>
		public static readonly UnindexedPropertyPath HasAttachments;

		/// <summary>
		/// Specifies the culture.
		/// </summary>
		public static readonly UnindexedPropertyPath Culture;

		/// <summary>
		/// Specifies the effective rights.
		/// </summary>
		public static readonly UnindexedPropertyPath EffectiveRights;

		/// <summary>
		/// Specifies the last modifier name.
		/// </summary>
		public static readonly UnindexedPropertyPath LastModifierName;

		/// <summary>
		/// Specifies the last modified time.
		/// </summary>
		public static readonly UnindexedPropertyPath LastModifiedTime;

		/// <summary>
		/// Specifies the display name.
		/// </summary>
		public static readonly PropertyTag DisplayName;

		/// <summary>
		/// Specifies the entry identifier.
		/// </summary>
		public static readonly PropertyTag EntryId;

		/// <summary>
		/// Specifies the search key.
		/// </summary>
		public static readonly PropertyTag SearchKey;

		/// <summary>
		/// Specifies the body.
		/// </summary>
		public static readonly PropertyTag BodyHtmlText;

		/// <summary>
		/// Specifies the body.
		/// </summary>
		public static readonly PropertyTag BodyPlainText;

		/// <summary>
		/// Specifies whether an item is hidden.
		/// </summary>
		public static readonly PropertyTag IsHidden;

		/// <summary>
		/// Specifies whether an item is FAI message.
		/// </summary>
		public static readonly UnindexedPropertyPath IsAssociated;

		/// <summary>
		/// Specifies the web client read form query string.
		/// </summary>
		public static readonly UnindexedPropertyPath WebClientReadFormQueryString;

		/// <summary>
		/// Specifies the web client edit form query string.
		/// </summary>
		public static readonly UnindexedPropertyPath WebClientEditFormQueryString;

		/// <summary>
		/// Specifies the conversation identifier.
		/// </summary>
		public static readonly UnindexedPropertyPath ConversationId;

		/// <summary>
		/// Specifies the message's body content that excludes quoted replies.
		/// </summary>
		public static readonly UnindexedPropertyPath UniqueBody;

		/// <summary>
		/// Specifies the message store entry identifier.
		/// </summary>
		public static readonly UnindexedPropertyPath StoreEntryId;

		/// <summary>
		/// Specifies the comment.
		/// </summary>
		public static readonly PropertyTag Comment;

		/// <summary>
		/// Specifies the reminder due by.
		/// </summary>
		public static readonly UnindexedPropertyPath ReminderDueBy;

		/// <summary>
		/// Specifies whether the reminder is set.
		/// </summary>
		public static readonly UnindexedPropertyPath ReminderIsSet;

		/// <summary>
		/// Specifies the how much time before start reminder is triggered.
		/// </summary>
		public static readonly UnindexedPropertyPath ReminderMinutesBeforeStart;

		/// <summary>
		/// Specifies the flag.
		/// </summary>
		public static readonly UnindexedPropertyPath Flag;

		/// <summary>
		/// Specifies the instance key.
		/// </summary>
		public static readonly UnindexedPropertyPath InstanceKey;

		/// <summary>
		/// Specifies the retention tag. 
		/// </summary>
		public static readonly UnindexedPropertyPath RetentionTag;

		/// <summary>
		/// Specifies the archive tag.
		/// </summary>
		public static readonly UnindexedPropertyPath ArchiveTag;

		/// <summary>
		/// Specifies the retention date.
		/// </summary>
		public static readonly UnindexedPropertyPath RetentionDate;

		/// <summary>
		/// Specifies the preview.
		/// </summary>
		public static readonly UnindexedPropertyPath Preview;

		/// <summary>
		/// Specifies the next predicted action.
		/// </summary>
		public static readonly UnindexedPropertyPath NextPredictedAction;

		/// <summary>
		/// Specifies the grouping action.
		/// </summary>
		public static readonly UnindexedPropertyPath GroupingAction;

		/// <summary>
		/// Specifies the block status.
		/// </summary>
		public static readonly UnindexedPropertyPath BlockStatus;

		/// <summary>
		/// Specifies whether the message has blocked images.
		/// </summary>
		public static readonly UnindexedPropertyPath HasBlockedImages;

		/// <summary>
		/// Specifies the text body of a message as a string value.
		/// </summary>
		public static readonly UnindexedPropertyPath TextBody;

		/// <summary>
		/// Specifies the icon index.
		/// </summary>
		public static readonly UnindexedPropertyPath IconIndex;

		/// <summary>
		/// Specifies the entity extraction results.
		/// </summary>
		public static readonly UnindexedPropertyPath EntityExtractionResult;

		private static IList<PropertyPath> propertyPathsList;

		/// <summary>
		/// Assigns every field exactly once, before any static member of this class is used.
		/// AppointmentPropertyPath reads AllPropertyPaths from its own static constructor, so that
		/// read runs this constructor first and always sees a filled list.
		/// </summary>
		static ItemPropertyPath()
		{
			// Id and ItemId wrap the same "item:ItemId" string but are separate objects. Only
			// ItemId is placed in the list, so the identifier shows up once in AllPropertyPaths.
			Id = new UnindexedPropertyPath("item:ItemId");
			ItemId = new UnindexedPropertyPath("item:ItemId");
			ParentId = new UnindexedPropertyPath("item:ParentFolderId");
			ItemClass = new UnindexedPropertyPath("item:ItemClass");
			Subject = new UnindexedPropertyPath("item:Subject");
			MimeContent = new UnindexedPropertyPath("item:MimeContent");
			Sensitivity = new UnindexedPropertyPath("item:Sensitivity");
			Body = new UnindexedPropertyPath("item:Body");
			Attachments = new UnindexedPropertyPath("item:Attachments");
			Size = new UnindexedPropertyPath("item:Size");
			Categories = new UnindexedPropertyPath("item:Categories");
			Importance = new UnindexedPropertyPath("item:Importance");
			// The field name and the path name differ here: CreatedTime is sent as
			// "item:DateTimeCreated". Renaming the field does not change what is sent.
			CreatedTime = new UnindexedPropertyPath("item:DateTimeCreated");
			HasAttachments = new UnindexedPropertyPath("item:HasAttachments");
			Culture = new UnindexedPropertyPath("item:Culture");
			EffectiveRights = new UnindexedPropertyPath("item:EffectiveRights");
			// LastModifierName is sent as "item:LastModifiedName". The string is what goes over
			// the wire, so match any edit against the service's name and not the field's.
			LastModifierName = new UnindexedPropertyPath("item:LastModifiedName");
			LastModifiedTime = new UnindexedPropertyPath("item:LastModifiedTime");
			// These fields take shared instances from MapiPropertyTag rather than creating new
			// paths. Their declared type is PropertyTag, not UnindexedPropertyPath.
			DisplayName = MapiPropertyTag.PR_DISPLAY_NAME;
			EntryId = MapiPropertyTag.PR_ENTRYID;
			SearchKey = MapiPropertyTag.PR_SEARCH_KEY;
			BodyHtmlText = MapiPropertyTag.PR_HTML;
			BodyPlainText = MapiPropertyTag.PR_BODY;
			IsHidden = MapiPropertyTag.PR_ATTR_HIDDEN;
			IsAssociated = new UnindexedPropertyPath("item:IsAssociated");
			WebClientReadFormQueryString = new UnindexedPropertyPath("item:WebClientReadFormQueryString");
			WebClientEditFormQueryString = new UnindexedPropertyPath("item:WebClientEditFormQueryString");
			ConversationId = new UnindexedPropertyPath("item:ConversationId");
			UniqueBody = new UnindexedPropertyPath("item:UniqueBody");
			StoreEntryId = new UnindexedPropertyPath("item:StoreEntryId");
			Comment = MapiPropertyTag.PR_COMMENT;
			ReminderDueBy = new UnindexedPropertyPath("item:ReminderDueBy");
			ReminderIsSet = new UnindexedPropertyPath("item:ReminderIsSet");
			ReminderMinutesBeforeStart = new UnindexedPropertyPath("item:ReminderMinutesBeforeStart");
			Flag = new UnindexedPropertyPath("item:Flag");
			InstanceKey = new UnindexedPropertyPath("item:InstanceKey");
			// RetentionTag is sent under the name "item:PolicyTag", not "item:RetentionTag".
			RetentionTag = new UnindexedPropertyPath("item:PolicyTag");
			ArchiveTag = new UnindexedPropertyPath("item:ArchiveTag");
			RetentionDate = new UnindexedPropertyPath("item:RetentionDate");
			Preview = new UnindexedPropertyPath("item:Preview");
			NextPredictedAction = new UnindexedPropertyPath("item:NextPredictedAction");
			GroupingAction = new UnindexedPropertyPath("item:GroupingAction");
			BlockStatus = new UnindexedPropertyPath("item:BlockStatus");
			HasBlockedImages = new UnindexedPropertyPath("item:HasBlockedImages");
			TextBody = new UnindexedPropertyPath("item:TextBody");
			IconIndex = new UnindexedPropertyPath("item:IconIndex");
			EntityExtractionResult = new UnindexedPropertyPath("item:EntityExtractionResult");

			// Builds the list that AllPropertyPaths hands out, which is a subset of the fields
			// above. Id, MimeContent, BodyHtmlText, IsHidden, the three Reminder fields and
			// EntityExtractionResult are never added. A caller that needs one of them must name it
			// explicitly.
			propertyPathsList = new List<PropertyPath>();

			// The order of these Add calls is the order callers see, and AppointmentPropertyPath
			// copies it as the first part of its own list. Changing the order or the contents here
			// also changes the appointment list.
			propertyPathsList.Add(ItemId);
			propertyPathsList.Add(ParentId);
			propertyPathsList.Add(ItemClass);
			propertyPathsList.Add(Subject);
			propertyPathsList.Add(Sensitivity);
			propertyPathsList.Add(Body);
			propertyPathsList.Add(Attachments);
			propertyPathsList.Add(Size);
			propertyPathsList.Add(Categories);
			propertyPathsList.Add(Importance);
			propertyPathsList.Add(CreatedTime);
			propertyPathsList.Add(HasAttachments);
			propertyPathsList.Add(Culture);
			propertyPathsList.Add(EffectiveRights);
			propertyPathsList.Add(DisplayName);
			propertyPathsList.Add(EntryId);
			propertyPathsList.Add(LastModifierName);
			propertyPathsList.Add(LastModifiedTime);
			propertyPathsList.Add(SearchKey);
			propertyPathsList.Add(BodyPlainText);
			propertyPathsList.Add(IsAssociated);
			propertyPathsList.Add(WebClientReadFormQueryString);
			propertyPathsList.Add(WebClientEditFormQueryString);
			propertyPathsList.Add(ConversationId);
			propertyPathsList.Add(UniqueBody);
			propertyPathsList.Add(StoreEntryId);
			propertyPathsList.Add(Comment);
			propertyPathsList.Add(Flag);
			propertyPathsList.Add(InstanceKey);
			propertyPathsList.Add(RetentionTag);
			propertyPathsList.Add(ArchiveTag);
			propertyPathsList.Add(RetentionDate);
			propertyPathsList.Add(Preview);
			propertyPathsList.Add(NextPredictedAction);
			propertyPathsList.Add(GroupingAction);
			propertyPathsList.Add(BlockStatus);
			propertyPathsList.Add(HasBlockedImages);
			propertyPathsList.Add(TextBody);
			propertyPathsList.Add(IconIndex);
		}

		/// <summary>
		/// Internal, so code outside the assembly cannot create instances. The class is only used
		/// through its static fields, and AppointmentPropertyPath can still derive from it.
		/// </summary>
		internal ItemPropertyPath()
		{ 
		}

		/// <summary>
		/// Specifies all property paths.
		/// </summary>
		public static IList<PropertyPath> AllPropertyPaths
		{
			// Each read builds a new List holding the same path objects, so a caller that adds to
			// or removes from the result cannot change the shared list. The path objects
			// themselves are not copied. Each call allocates one list of about 39 entries.
			get
			{
				IList<PropertyPath> propertyPathsListCopy = new List<PropertyPath>();
				for (int i = 0; i < propertyPathsList.Count; i++)
				{
					propertyPathsListCopy.Add(propertyPathsList[i]);
				}
				return propertyPathsListCopy;
			}
		}
	}
}
