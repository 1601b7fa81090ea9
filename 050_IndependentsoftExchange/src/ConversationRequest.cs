/*
 * Names a conversation, and optionally a sync state, for a request and renders them as a
 * t:Conversation XML fragment.
 */
namespace Independentsoft.Exchange
{
    public class ConversationRequest
    {
        private ItemId conversationId;
        private string syncState;

        public ConversationRequest()
        {
        }

        public ConversationRequest(ItemId conversationId)
        {
            this.conversationId = conversationId;
        }

        public ConversationRequest(ItemId conversationId, string syncState)
        {
            this.conversationId = conversationId;
            this.syncState = syncState;
        }

        internal string ToXml()
        {
            string xml = "<t:Conversation>";

            // ConversationId must be set before ToXml runs, because it is dereferenced without a
            // null check.
            xml += conversationId.ToXml("t:ConversationId");

            // A null sync state leaves the element out; any other value is escaped and written.
            if (syncState != null)
            {
                xml += "<t:SyncState>" + Util.EncodeEscapeCharacters(syncState) + "</t:SyncState>";
            }

            xml += "</t:Conversation>";

            return xml;
        }

        public ItemId ConversationId
        {
            get { return conversationId; }
            set { conversationId = value; }
        }

        public string SyncState
        {
            get { return syncState; }
            set { syncState = value; }
        }
    }
}
