/*
 * Builds the result of a GetConversationItems call by pulling through one
 * GetConversationItemsResponseMessage element. The constructor expects the reader to be on that
 * element. It takes the ResponseClass attribute first, then moves forward node by node. Along the
 * way it fills the status fields inherited from Response and, inside Conversation, the
 * conversation id, the sync state and a list of ConversationNode objects. Each nested loop stops
 * on the end tag, or the self-closing tag, of its own element. The outer loop stops on the end of
 * the response message element and leaves the reader there.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ConversationItemResponse : Response
	{
        private ItemId conversationId;
        private string syncState;
        /// <summary>
        /// Starts empty, so a response without ConversationNodes gives an empty list rather than
        /// null.
        /// </summary>
        private IList<ConversationNode> nodes = new List<ConversationNode>();
		
		private ConversationItemResponse()
		{
		}

        internal ConversationItemResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

		private void Parse(XmlTextReader reader)
		{
            // Read before the loop moves the reader, because the attribute belongs to the element
            // the reader is on when parsing starts.
            string attribute = reader.GetAttribute("ResponseClass");

            if (attribute != null && attribute.Length > 0)
            {
                responseClass = EnumUtil.ParseResponseClass(attribute);
            }

            while (true)
            {
            
                // Status elements are matched in the messages namespace, while the conversation
                // content below is matched in the types namespace. A branch fires only when both
                // the local name and the namespace match.
                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    this.message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string code = reader.ReadString();
                    this.responseCode = EnumUtil.ParseResponseCode(code);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    this.descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // ReadInnerXml keeps the contents of MessageXml as raw markup rather than
                    // plain text.
                    this.xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Conversation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // ItemId reads the ConversationId element itself from the shared
                            // reader.
                            conversationId = new ItemId(reader, "ConversationId");
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "SyncState" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            this.syncState = reader.ReadString();
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ConversationNodes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == "ConversationNode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                                {
                                    // ConversationNode parses its own element from the same
                                    // reader, and nodes are appended in document order.
                                    ConversationNode node = new ConversationNode(reader);
                                    nodes.Add(node);
                                }

                                // IsEmptyElement covers a self-closing ConversationNodes tag,
                                // which has no separate end tag to wait for.
                                if (reader.LocalName == "ConversationNodes" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }
                
                                reader.Read();
                            }
                        }

                        // After the node loop breaks on the ConversationNodes end tag, this test
                        // fails and Read moves on, so the Conversation loop continues to its own
                        // end.
                        if (reader.LocalName == "Conversation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
            
                        reader.Read();
                    }
                }

                // This test runs on every pass, so a self-closing response message element ends
                // parsing at once.
                if (reader.LocalName == "GetConversationItemsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();

			}

		}


        public ItemId ConversationId
        {
            get { return conversationId; }
        }

        public string SyncState
        {
            get { return syncState; }
        }

        public IList<ConversationNode> Nodes
        {
            get { return nodes; }
        }
    }
}
