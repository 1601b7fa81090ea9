/*
 * Declares message-level property paths in three forms: unindexed paths that carry a prefixed name
 * such as "message:From", tags taken from MapiPropertyTag, and PropertyId values built from a
 * number, a property set and a MAPI type. A static constructor gathers the inherited item paths
 * and these fields into one private list in a fixed order, and AllPropertyPaths returns a fresh
 * copy of it. The meeting-message type builds its own list by copying this one, so the order and
 * contents set here carry down to it and to the cancellation type.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class MessagePropertyPath : ItemPropertyPath
	{
        /// <summary>
        /// Each of these holds only a prefixed name; the "item:" and "message:" prefixes live
        /// inside the string, so renaming a field here leaves the name it carries unchanged.
        /// </summary>
        public static readonly UnindexedPropertyPath ReceivedTime                       = new UnindexedPropertyPath( "item:DateTimeReceived" );
        public static readonly UnindexedPropertyPath InReplyTo                          = new UnindexedPropertyPath( "item:InReplyTo" );
        public static readonly UnindexedPropertyPath IsSubmitted                        = new UnindexedPropertyPath( "item:IsSubmitted" );
        public static readonly UnindexedPropertyPath IsDraft                            = new UnindexedPropertyPath( "item:IsDraft" );
        public static readonly UnindexedPropertyPath IsFromMe                           = new UnindexedPropertyPath( "item:IsFromMe" );
        public static readonly UnindexedPropertyPath IsResend                           = new UnindexedPropertyPath( "item:IsResend" );
        public static readonly UnindexedPropertyPath IsUnmodified                       = new UnindexedPropertyPath( "item:IsUnmodified" );
        public static readonly UnindexedPropertyPath InternetMessageHeaders             = new UnindexedPropertyPath( "item:InternetMessageHeaders" );
        public static readonly UnindexedPropertyPath SentTime                           = new UnindexedPropertyPath( "item:DateTimeSent" );
        public static readonly UnindexedPropertyPath ResponseItems                      = new UnindexedPropertyPath( "item:ResponseObjects" );
        public static readonly UnindexedPropertyPath DisplayCc                          = new UnindexedPropertyPath( "item:DisplayCc" );
        public static readonly UnindexedPropertyPath DisplayTo                          = new UnindexedPropertyPath( "item:DisplayTo" );
        public static readonly UnindexedPropertyPath Sender                             = new UnindexedPropertyPath( "message:Sender" );
        public static readonly UnindexedPropertyPath ToRecipients                       = new UnindexedPropertyPath( "message:ToRecipients" );
        public static readonly UnindexedPropertyPath CcRecipients                       = new UnindexedPropertyPath( "message:CcRecipients" );
        public static readonly UnindexedPropertyPath BccRecipients                      = new UnindexedPropertyPath( "message:BccRecipients" );
        public static readonly UnindexedPropertyPath IsReadReceiptRequested             = new UnindexedPropertyPath( "message:IsReadReceiptRequested" );
        public static readonly UnindexedPropertyPath IsDeliveryReceiptRequested         = new UnindexedPropertyPath( "message:IsDeliveryReceiptRequested" );
        public static readonly UnindexedPropertyPath ConversationIndex                  = new UnindexedPropertyPath( "message:ConversationIndex" );
        public static readonly UnindexedPropertyPath ConversationTopic                  = new UnindexedPropertyPath( "message:ConversationTopic" );
        public static readonly UnindexedPropertyPath From                               = new UnindexedPropertyPath( "message:From" );
        public static readonly UnindexedPropertyPath InternetMessageId                  = new UnindexedPropertyPath( "message:InternetMessageId" );
        public static readonly UnindexedPropertyPath IsRead                             = new UnindexedPropertyPath( "message:IsRead" );
        public static readonly UnindexedPropertyPath IsResponseRequested                = new UnindexedPropertyPath( "message:IsResponseRequested" );
        public static readonly UnindexedPropertyPath References                         = new UnindexedPropertyPath( "message:References" );
        public static readonly UnindexedPropertyPath ReplyTo                            = new UnindexedPropertyPath( "message:ReplyTo" );
        public static readonly UnindexedPropertyPath ReceivedBy                         = new UnindexedPropertyPath( "message:ReceivedBy" );
        public static readonly UnindexedPropertyPath ReceivedRepresenting               = new UnindexedPropertyPath( "message:ReceivedRepresenting" );

        /// <summary>
        /// Tag fields are taken from MapiPropertyTag rather than built here; because they are added
        /// to a List&lt;PropertyPath&gt;, PropertyTag must be convertible to PropertyPath.
        /// </summary>
        public static readonly PropertyTag           LastVerbExecuted                   = MapiPropertyTag.PR_LAST_VERB_EXECUTED;
		public static readonly PropertyTag           InReplyToId                        = MapiPropertyTag.PR_IN_REPLY_TO_ID;
		public static readonly PropertyTag           FlagStatus                         = MapiPropertyTag.PR_FLAG_STATUS;
		public static readonly PropertyTag           FlagIcon                           = MapiPropertyTag.PR_FLAG_ICON;
		public static readonly PropertyTag           FlagCompleteTime                   = MapiPropertyTag.PR_FLAG_COMPLETE;
		/// <summary>
		/// Each PropertyId is built from a numeric id, the Common property set and a MAPI value
		/// type, and is added to the same list as the tags, so it must also convert to
		/// PropertyPath.
		/// </summary>
		public static readonly PropertyId            FlagRequest                        = new PropertyId( 0x8530, StandardPropertySet.Common, MapiPropertyType.String );
        public static readonly PropertyId            HideAttachments                    = new PropertyId( 0x8514, StandardPropertySet.Common, MapiPropertyType.Boolean );
		public static readonly PropertyId            VotingOptions                      = new PropertyId( 0x8520, StandardPropertySet.Common, MapiPropertyType.Binary );
		public static readonly PropertyId            VotingResponse                     = new PropertyId( 0x8524, StandardPropertySet.Common, MapiPropertyType.String );
		public static readonly PropertyTag           DeferredDeliveryTime               = MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME;
		public static readonly PropertyTag           DeferredSendTime                   = MapiPropertyTag.PR_DEFERRED_SEND_TIME;

        /// <summary>
        /// StartDate and DueDate differ from the ids above by using the Task set and the SystemTime
        /// type.
        /// </summary>
        public static readonly PropertyId            StartDate                          = new PropertyId( 0x8104, StandardPropertySet.Task, MapiPropertyType.SystemTime );
		public static readonly PropertyId            DueDate                            = new PropertyId( 0x8105, StandardPropertySet.Task, MapiPropertyType.SystemTime );
		
		public static readonly PropertyTag           MessageFlags                       = MapiPropertyTag.PR_MESSAGE_FLAGS;
		public static readonly PropertyTag           BodyRtf                            = MapiPropertyTag.PR_RTF_COMPRESSED;

		/// <summary>
		/// Filled once by the static constructor and never handed out directly; readers only ever
		/// see copies from AllPropertyPaths.
		/// </summary>
		private static IList<PropertyPath> propertyPathsList;

		/// <summary>
		/// Static field initializers run before this body, so every field added below is already
		/// assigned when the list is built.
		/// </summary>
		static MessagePropertyPath()
		{
			propertyPathsList = new List<PropertyPath>();

			// Inherited paths come first; each call to the parent getter returns a new copy, so
			// this loop builds a copy for every Count check and every index, once per type
			// initialization.
			for (int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
			{
				propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
			}

            // Four paths declared on the item type are appended explicitly right after the
            // inherited ones; List.Add does not skip entries that are already present.
            propertyPathsList.Add(ItemPropertyPath.MimeContent);
			propertyPathsList.Add(ItemPropertyPath.ReminderDueBy);
			propertyPathsList.Add(ItemPropertyPath.ReminderIsSet);
			propertyPathsList.Add(ItemPropertyPath.ReminderMinutesBeforeStart);
            // Unindexed paths follow in declaration order, except ReceivedBy and
            // ReceivedRepresenting, which are appended near the end.
            propertyPathsList.Add(ReceivedTime);
            propertyPathsList.Add(InReplyTo);
            propertyPathsList.Add(IsSubmitted);
            propertyPathsList.Add(IsDraft);
            propertyPathsList.Add(IsFromMe);
            propertyPathsList.Add(IsResend);
            propertyPathsList.Add(IsUnmodified);
            propertyPathsList.Add(InternetMessageHeaders);
            propertyPathsList.Add(SentTime);
            propertyPathsList.Add(ResponseItems);
            propertyPathsList.Add(DisplayCc);
            propertyPathsList.Add(DisplayTo);
            propertyPathsList.Add(Sender);
            propertyPathsList.Add(ToRecipients);
            propertyPathsList.Add(CcRecipients);
            propertyPathsList.Add(BccRecipients);
            propertyPathsList.Add(IsReadReceiptRequested);
            propertyPathsList.Add(IsDeliveryReceiptRequested);
            propertyPathsList.Add(ConversationIndex);
            propertyPathsList.Add(ConversationTopic);
            propertyPathsList.Add(From);
            propertyPathsList.Add(InternetMessageId);
            propertyPathsList.Add(IsRead);
            propertyPathsList.Add(IsResponseRequested);
            propertyPathsList.Add(References);
            propertyPathsList.Add(ReplyTo);
            
            // Tags and ids come after the unindexed paths, so code that depends on list order sees
            // them in this sequence.
            propertyPathsList.Add(LastVerbExecuted);
            propertyPathsList.Add(InReplyToId);
            propertyPathsList.Add(FlagStatus);
            propertyPathsList.Add(FlagIcon);
            propertyPathsList.Add(FlagCompleteTime);
            propertyPathsList.Add(FlagRequest);
            propertyPathsList.Add(HideAttachments);
            propertyPathsList.Add(VotingOptions);
            propertyPathsList.Add(VotingResponse);
            propertyPathsList.Add(DeferredDeliveryTime);
            propertyPathsList.Add(DeferredSendTime);
            propertyPathsList.Add(StartDate);
            propertyPathsList.Add(DueDate);
            propertyPathsList.Add(MessageFlags);


            // These three close the list, so they are the last entries here and sit just before
            // the meeting paths that the meeting-message type appends.
            propertyPathsList.Add(ReceivedBy);
            propertyPathsList.Add(ReceivedRepresenting);
            propertyPathsList.Add(BodyRtf);
		}

		/// <summary>
		/// Because the constructor is internal, code outside this assembly cannot create instances;
		/// the paths are reached through the static fields.
		/// </summary>
		internal MessagePropertyPath()
		{
		}

		public static IList<PropertyPath> AllPropertyPaths
		{
			get
			{
				// A new list per call, so adding to or removing from the result leaves the stored
				// list and later results unchanged; each call costs one pass over the list.
				IList<PropertyPath> result = new List<PropertyPath>();

				for (int i = 0; i < propertyPathsList.Count; i++)
				{
					result.Add(propertyPathsList[i]);
				}

				return result;
			}
		}
	}
}
