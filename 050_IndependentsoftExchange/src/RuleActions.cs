/*
 * Holds the set of actions a server-side mail rule performs, and converts them to and from
 * Exchange Web Services types XML. The internal constructor hands an XmlTextReader to Parse, which
 * walks the children of an Actions element and fills the private fields. ToXml later turns those
 * same fields back into a t:Actions fragment. Scalar settings are exposed as get/set properties,
 * while the category and recipient lists are get-only and edited in place. Parse and ToXml share
 * one field set, so a field added to one must be added to the other for values to round-trip.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents the actions that are performed by a Microsoft Exchange Web Services client rule operation
    /// </summary>
    public class RuleActions
    {
        /// <summary>
        /// Parse accepts an element only when it carries this namespace URI; an element with a
        /// matching local name in another namespace falls through every branch and is stepped over.
        /// </summary>
        private const string TypesNamespace = "http://schemas.microsoft.com/exchange/services/2006/types";

        /// <summary>
        /// Null means no copy action; ToXml writes CopyToFolder only when this is set.
        /// </summary>
        private FolderId copyToFolder;
        /// <summary>
        /// The boolean actions default to false, and ToXml writes an element only for true, so a
        /// false value and an absent element produce the same XML.
        /// </summary>
        private bool delete;
        private bool markAsRead;
        private FolderId moveToFolder;
        private bool permanentDelete;
        private ItemId serverReplyWithMessage;
        private bool stopProcessingRules;

        /// <summary>
        /// The lists are created here and never reassigned, so each get-only property always
        /// returns the same live instance, and callers add or remove entries through it.
        /// </summary>
        private IList<string> assignCategories = new List<string>();
        private IList<Mailbox> forwardAsAttachmentToRecipients = new List<Mailbox>();
        private IList<Mailbox> forwardToRecipients = new List<Mailbox>();
        /// <summary>
        /// Importance.None means no importance action: Parse keeps it when the element is missing
        /// or empty, and ToXml omits the element for it.
        /// </summary>
        private Importance markImportance = Importance.None;
        private IList<Mailbox> redirectToRecipients = new List<Mailbox>();
        private IList<Mailbox> sendSMSAlertToRecipients = new List<Mailbox>();

        /// <summary>
        /// Creates a new Microsoft Exchange Web Services RuleActions object
        /// </summary>
        public RuleActions()
        {
        }

        /// <summary>
        /// Expects the reader at or inside the Actions element; on return it rests on the Actions
        /// end element, or on the empty Actions element itself.
        /// </summary>
        internal RuleActions(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Reads forward one node at a time, dispatching each start element by local name, and
        /// stops at the end of Actions. Each branch leaves the reader on the last node of its own
        /// element, and the shared Actions check and Read at the bottom then move on. Nodes
        /// matching no branch are simply stepped through.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "AssignCategories" && reader.NamespaceURI == TypesNamespace)
                {
                    // Collects every String child, in document order, until the AssignCategories
                    // element closes.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TypesNamespace)
                        {
                            // ReadString returns the element's text and leaves the reader on the
                            // String end tag, which the Read below steps past.
                            string value = reader.ReadString();
                            assignCategories.Add(value);
                        }

                        // The empty-element test covers <t:AssignCategories/>: it is true on the
                        // first pass, so the loop ends with no entries added, because there is no
                        // separate end tag to wait for.
                        if (reader.LocalName == "AssignCategories" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "CopyToFolder" && reader.NamespaceURI == TypesNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == TypesNamespace)
                        {
                            // The FolderId constructor receives the reader at the FolderId start
                            // element along with that element's name; this loop then keeps
                            // stepping until CopyToFolder closes.
                            copyToFolder = new FolderId(reader, "FolderId");
                        }

                        if (reader.LocalName == "CopyToFolder" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Delete" && reader.NamespaceURI == TypesNamespace)
                {
                    // An empty <t:Delete/> yields an empty string, so the field keeps its current
                    // value. bool.Parse accepts true or false in any letter case and throws
                    // FormatException for anything else, for example 1.
                    string value = reader.ReadString();
                    if (value != null && value.Length > 0)
                    {
                        delete = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ForwardAsAttachmentToRecipients" && reader.NamespaceURI == TypesNamespace)
                {
                    // Each Address start element becomes one Mailbox, built from the reader and
                    // the element name Address, and is appended in document order.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == TypesNamespace)
                        {
                            Mailbox mailbox = new Mailbox(reader, "Address");
                            forwardAsAttachmentToRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "ForwardAsAttachmentToRecipients" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ForwardToRecipients" && reader.NamespaceURI == TypesNamespace)
                {
                    // Same loop as for ForwardAsAttachmentToRecipients, filling
                    // forwardToRecipients instead.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == TypesNamespace)
                        {
                            Mailbox mailbox = new Mailbox(reader, "Address");
                            forwardToRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "ForwardToRecipients" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MarkImportance" && reader.NamespaceURI == TypesNamespace)
                {
                    // EnumUtil.ParseImportance maps the text to an Importance value; an empty
                    // element leaves None in place.
                    string value = reader.ReadString();
                    if (value != null && value.Length > 0)
                    {
                        markImportance = EnumUtil.ParseImportance(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MarkAsRead" && reader.NamespaceURI == TypesNamespace)
                {
                    // Same handling as Delete: empty text leaves false, and any text other than
                    // true or false makes bool.Parse throw.
                    string value = reader.ReadString();
                    if (value != null && value.Length > 0)
                    {
                        markAsRead = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MoveToFolder" && reader.NamespaceURI == TypesNamespace)
                {
                    // Same loop as CopyToFolder, storing the identifier in moveToFolder.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == TypesNamespace)
                        {
                            moveToFolder = new FolderId(reader, "FolderId");
                        }

                        if (reader.LocalName == "MoveToFolder" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PermanentDelete" && reader.NamespaceURI == TypesNamespace)
                {
                    // Same handling as Delete, applied to permanentDelete.
                    string value = reader.ReadString();
                    if (value != null && value.Length > 0)
                    {
                        permanentDelete = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "RedirectToRecipients" && reader.NamespaceURI == TypesNamespace)
                {
                    // Same recipient loop, filling redirectToRecipients.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == TypesNamespace)
                        {
                            Mailbox mailbox = new Mailbox(reader, "Address");
                            redirectToRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "RedirectToRecipients" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SendSMSAlertToRecipients" && reader.NamespaceURI == TypesNamespace)
                {
                    // Same recipient loop, filling sendSMSAlertToRecipients.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == TypesNamespace)
                        {
                            Mailbox mailbox = new Mailbox(reader, "Address");
                            sendSMSAlertToRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "SendSMSAlertToRecipients" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ServerReplyWithMessage" && reader.NamespaceURI == TypesNamespace)
                {
                    // Unlike the folder actions, the identifier is built from the
                    // ServerReplyWithMessage element itself rather than from a child, so no inner
                    // loop is needed.
                    serverReplyWithMessage = new ItemId(reader, "ServerReplyWithMessage");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StopProcessingRules" && reader.NamespaceURI == TypesNamespace)
                {
                    // Same handling as Delete, applied to stopProcessingRules.
                    string value = reader.ReadString();
                    if (value != null && value.Length > 0)
                    {
                        stopProcessingRules = bool.Parse(value);
                    }
                }

                // Runs after every branch, so Actions is recognised whether the reader reached it
                // from a child or started on it. An end element breaks the loop and an empty
                // <t:Actions/> returns at once, both leaving the reader on the Actions node.
                if (reader.LocalName == "Actions" && reader.NamespaceURI == TypesNamespace)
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

                // The branches never advance past the end of their own element, so this Read is
                // what steps from one child to the next.
                reader.Read();
            }
        }

        /// <summary>
        /// Builds the Actions fragment by string concatenation in a fixed element order, writing
        /// only the actions that are set: non-empty lists, non-null identifiers, true flags and an
        /// importance other than None. An instance with nothing set yields just
        /// &lt;t:Actions&gt;&lt;/t:Actions&gt;.
        /// </summary>
        internal string ToXml()
        {
            string xml = "<t:Actions>";

            if (assignCategories != null && assignCategories.Count > 0)
            {
                xml = xml + "<t:AssignCategories>";

                // Null entries are skipped while the wrapper is still written, so a list holding
                // only nulls produces an empty AssignCategories element. Each category passes
                // through Util.EncodeEscapeCharacters before being placed as element text.
                for (int i = 0; i < assignCategories.Count; i++)
                {
                    if (assignCategories[i] != null)
                    {
                        xml = xml + "<t:String>" + Util.EncodeEscapeCharacters(assignCategories[i].ToString()) + "</t:String>";
                    }
                }

                xml = xml + "</t:AssignCategories>";
            }

            if (copyToFolder != null)
            {
                xml = xml + "<t:CopyToFolder>";
                // copyToFolder.ToXml() supplies the inner identifier markup, and this method wraps
                // it in CopyToFolder.
                xml = xml + copyToFolder.ToXml();
                xml = xml + "</t:CopyToFolder>";
            }

            // Only true is written; false is expressed by leaving the element out.
            if (delete == true)
            {
                xml = xml + "<t:Delete>true</t:Delete>";
            }

            if (forwardAsAttachmentToRecipients.Count > 0)
            {
                xml = xml + "<t:ForwardAsAttachmentToRecipients>";

                // Each Mailbox writes itself under the element name t:Address, matching the
                // Address children Parse reads back. Unlike categories, entries are not
                // null-checked here, so each must be non-null.
                for (int i = 0; i < forwardAsAttachmentToRecipients.Count; i++)
                {
                    xml = xml + forwardAsAttachmentToRecipients[i].ToXml("t:Address");
                }

                xml = xml + "</t:ForwardAsAttachmentToRecipients>";
            }

            if (forwardToRecipients.Count > 0)
            {
                xml = xml + "<t:ForwardToRecipients>";

                for (int i = 0; i < forwardToRecipients.Count; i++)
                {
                    xml = xml + forwardToRecipients[i].ToXml("t:Address");
                }

                xml = xml + "</t:ForwardToRecipients>";
            }

            if (markImportance != Importance.None)
            {
                // The overload taking an Importance converts the enum value into the text placed
                // in the element.
                xml = xml + "<t:MarkImportance>" + EnumUtil.ParseImportance(markImportance) + "</t:MarkImportance>";
            }

            if (markAsRead == true)
            {
                xml = xml + "<t:MarkAsRead>true</t:MarkAsRead>";
            }

            if (moveToFolder != null)
            {
                xml = xml + "<t:MoveToFolder>";
                // Wrapped the same way as CopyToFolder, using the move target's identifier.
                xml = xml + moveToFolder.ToXml();
                xml = xml + "</t:MoveToFolder>";
            }

            if (permanentDelete == true)
            {
                xml = xml + "<t:PermanentDelete>true</t:PermanentDelete>";
            }

            if (redirectToRecipients.Count > 0)
            {
                xml = xml + "<t:RedirectToRecipients>";

                for (int i = 0; i < redirectToRecipients.Count; i++)
                {
                    // Same Address-per-recipient output, in list order.
                    xml = xml + redirectToRecipients[i].ToXml("t:Address");
                }

                xml = xml + "</t:RedirectToRecipients>";
            }

            if (sendSMSAlertToRecipients.Count > 0)
            {
                xml = xml + "<t:SendSMSAlertToRecipients>";

                for (int i = 0; i < sendSMSAlertToRecipients.Count; i++)
                {
                    // Same Address-per-recipient output, in list order.
                    xml = xml + sendSMSAlertToRecipients[i].ToXml("t:Address");
                }

                xml = xml + "</t:SendSMSAlertToRecipients>";
            }

            if (serverReplyWithMessage != null)
            {
                // The identifier is the element itself, as Parse reads it.
                xml = xml + serverReplyWithMessage.ToXml("t:ServerReplyWithMessage");
            }

            if (stopProcessingRules == true)
            {
                // The last optional element; anything placed after it would change the element
                // order the output has always had.
                xml = xml + "<t:StopProcessingRules>true</t:StopProcessingRules>";
            }

            // The closing tag is added whatever was written before, so the result is always a
            // complete Actions element.
            xml = xml + "</t:Actions>";

            return xml;
        }

        /// <summary>
        /// Gets the category strings that must be assigned to matching messages
        /// </summary>
        public IList<string> AssignCategories
        {
            // Returns the live list, not a copy, so changes made through it appear in the next
            // ToXml call.
            get { return assignCategories; }
        }

        /// <summary>
        /// Gets or sets the identifier of the target folder to copy matching messages to
        /// </summary>
        public FolderId CopyToFolder
        {
            get { return copyToFolder; }
            // Assigning null removes the copy action from ToXml output.
            set { copyToFolder = value; }
        }

        /// <summary>
        /// Gets or sets values indicating to moves a message to the Deleted Items folder
        /// </summary>
        public bool Delete
        {
            get { return delete; }
            // Setting false removes Delete from ToXml output.
            set { delete = value; }
        }

        /// <summary>
        /// Gets the addresses that matching messages are forwarded to as attachments
        /// </summary>
        public IList<Mailbox> ForwardAsAttachmentToRecipients
        {
            // Live list; each entry is serialised as one t:Address element.
            get { return forwardAsAttachmentToRecipients; }
        }

        /// <summary>
        /// Gets the addresses that matching messages are forwarded to
        /// </summary>
        public IList<Mailbox> ForwardToRecipients
        {
            get { return forwardToRecipients; }
        }

        /// <summary>
        /// Gets or sets the importance we want to mark to matching messages
        /// </summary>
        public Importance MarkImportance
        {
            get { return markImportance; }
            // Setting Importance.None removes MarkImportance from ToXml output.
            set { markImportance = value; }
        }

        /// <summary>
        /// Gets or sets values indicating whether matching messages should be marked as read
        /// </summary>
        public bool MarkAsRead
        {
            get { return markAsRead; }
            set { markAsRead = value; }
        }

        /// <summary>
        /// Gets or sets the identifier of the target folder to move matching messages to
        /// </summary>
        public FolderId MoveToFolder
        {
            get { return moveToFolder; }
            // Assigning null removes the move action from ToXml output.
            set { moveToFolder = value; }
        }

        /// <summary>
        /// Gets or sets values indicating to deletes a message and does not move it to the Deleted Items folder.
        /// </summary>
        public bool PermanentDelete
        {
            get { return permanentDelete; }
            set { permanentDelete = value; }
        }

        /// <summary>
        /// Gets the addresses that matching messages are redirected to
        /// </summary>
        public IList<Mailbox> RedirectToRecipients
        {
            // Live list; entries are written in the order held here.
            get { return redirectToRecipients; }
        }

        /// <summary>
        /// Gets the recipients to send short message service (SMS) alerts about matching messages
        /// </summary>
        public IList<Mailbox> SendSMSAlertToRecipients
        {
            get { return sendSMSAlertToRecipients; }
        }

        /// <summary>
        /// Gets or sets the identifier of the message the server replies with to matching messages.
        /// </summary>
        public ItemId ServerReplyWithMessage
        {
            get { return serverReplyWithMessage; }
            // Assigning null removes ServerReplyWithMessage from ToXml output.
            set { serverReplyWithMessage = value; }
        }

        /// <summary>
        /// Gets or sets values indicating whether subsequent rules should not be processed
        /// </summary>
        public bool StopProcessingRules
        {
            get { return stopProcessingRules; }
            // Setting true adds StopProcessingRules as the final element inside Actions.
            set { stopProcessingRules = value; }
        }
    }
}
