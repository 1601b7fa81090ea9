/*
 * Describes one action to apply to a conversation and turns it into a t:ConversationAction XML
 * fragment. Callers set the properties, then the internal ToXml walks the fields in a fixed order
 * and writes only those that carry a value. The action is always written, references and the sync
 * time only when set, the boolean flags only when true, and the delete type only when it is not
 * None. Nothing is checked here, so settings that do not fit the chosen action are written as
 * given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Independentsoft.Exchange
{
    public class ConversationAction
    {         
	    private ConversationActionType action;
        private ItemId conversationId;
        private FolderId contextFolderId;
        private DateTime conversationLastSyncTime;
        private bool processRightAway;
        private FolderId destinationFolderId;
        /// <summary>
        /// Created empty and exposed without a setter, so callers add categories to this list;
        /// while it stays empty, ToXml writes no Categories element.
        /// </summary>
        private IList<string> categories = new List<string>();
        private bool enableAlwaysDelete;
        private bool isRead;
        /// <summary>
        /// None stands for "not set", and ToXml leaves the DeleteType element out for it.
        /// </summary>
        private DeleteType deleteType = DeleteType.None;
	
	    public ConversationAction()
	    {
	    }

        internal string ToXml()
        {
            string xml = "<t:ConversationAction>";

            // Written unconditionally, so an action that was never set goes out as the enum's
            // default value.
            xml += "<t:Action>" + EnumUtil.ParseConversationActionType(action) + "</t:Action>";

            if (conversationId != null)
            {
                xml += conversationId.ToXml("t:ConversationId");
            }

            if (contextFolderId != null)
            {
                xml += "<t:ContextFolderId>";
                xml += contextFolderId.ToXml();
                xml += "</t:ContextFolderId>";
            }

            // An unset DateTime field equals DateTime.MinValue, so this test skips a sync time
            // that was never assigned.
            if (conversationLastSyncTime.CompareTo(DateTime.MinValue) > 0)
            {
                // Converted to UTC and written with milliseconds and a Z suffix; for example,
                // local 10:30:00 on a machine at UTC+2 is written as ...T08:30:00.000Z.
                xml += "<t:ConversationLastSyncTime>" + conversationLastSyncTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:ConversationLastSyncTime>";
            }

            // This flag and the two below are written only when true; false is expressed by
            // leaving the element out.
            if (processRightAway)
            {
                xml += "<t:ProcessRightAway>true</t:ProcessRightAway>";
            }

            if (destinationFolderId != null)
            {
                xml += "<t:DestinationFolderId>";
                xml += destinationFolderId.ToXml();
                xml += "</t:DestinationFolderId>";
            }

            // Null entries are skipped and the others are escaped, so a list that holds only nulls
            // still produces an empty Categories element.
            if (categories != null && categories.Count > 0)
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

            if (enableAlwaysDelete)
            {
                xml += "<t:EnableAlwaysDelete>true</t:EnableAlwaysDelete>";
            }

            if (isRead)
            {
                xml += "<t:IsRead>true</t:IsRead>";
            }

            if (deleteType != DeleteType.None)
            {
                xml += "<t:DeleteType>" + EnumUtil.ParseDeleteType(deleteType) + "</t:DeleteType>";
            }
            
            xml += "</t:ConversationAction>";

            return xml;
        }

        public ConversationActionType Action
        {
            get { return action; }
            set { action = value; }
        }

        public ItemId ConversationId
        {
            get { return conversationId; }
            set { conversationId = value; }
        }

        public FolderId ContextFolderId
        {
            get { return contextFolderId; }
            set { contextFolderId = value; }
        }

        public DateTime ConversationLastSyncTime
        {
            get { return conversationLastSyncTime; }
            set { conversationLastSyncTime = value; }
        }

        public bool ProcessRightAway
        {
            get { return processRightAway; }
            set { processRightAway = value; }
        }

        public FolderId DestinationFolderId
        {
            get { return destinationFolderId; }
            set { destinationFolderId = value; }
        }

        public IList<string> Categories
        {
            get { return categories; }
        }

        public bool EnableAlwaysDelete
        {
            get { return enableAlwaysDelete; }
            set { enableAlwaysDelete = value; }
        }

        public bool IsRead
        {
            get { return isRead; }
            set { isRead = value; }
        }

        public DeleteType DeleteType
        {
            get { return deleteType; }
            set { deleteType = value; }
        }
    }
}
