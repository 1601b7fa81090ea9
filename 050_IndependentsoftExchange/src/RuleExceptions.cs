/*
 * Holds the exception conditions of a mail rule and converts them to and from Exchange Web
 * Services XML in the types namespace. Parse moves the caller's reader forward node by node. It
 * fills lists, flags, enums and range objects until it reaches the end of the Exceptions element.
 * ToXml writes the same elements back in the same order, leaving out anything empty, false, None
 * or null. The list properties return the live lists, so callers fill them directly. Scalar values
 * go through setters with no checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class RuleExceptions
	{
	    /// <summary>
	    /// Every element match below requires both this namespace URI and the local name. An
	    /// element with the right name in another namespace matches no branch.
	    /// </summary>
	    private const string TYPE = "http://schemas.microsoft.com/exchange/services/2006/types";

	    /// <summary>
	    /// Each list starts empty and is never replaced, so Parse and ToXml never meet a null list.
	    /// Parse appends to it, and the getter-only property hands out this same instance.
	    /// </summary>
	    private IList<string> categories = new List<string>();
        private IList<string> containsBodyStrings = new List<string>();
        private IList<string> containsHeaderStrings = new List<string>();
        private IList<string> containsRecipientStrings = new List<string>();
        private IList<string> containsSenderStrings = new List<string>();
        private IList<string> containsSubjectOrBodyStrings = new List<string>();
        private IList<string> containsSubjectStrings = new List<string>();
	    /// <summary>
	    /// None means "not set": ToXml writes the element only when the value differs from None,
	    /// and Parse leaves it at None when the element is missing.
	    /// </summary>
	    private FlaggedForAction flaggedForAction = FlaggedForAction.None;
        private IList<Mailbox> fromAddresses = new List<Mailbox>();
        private IList<string> fromConnectedAccounts = new List<string>();
	    /// <summary>
	    /// Every bool field defaults to false, and ToXml writes a flag only when it is true. A flag
	    /// set to false therefore produces the same XML as a flag never set.
	    /// </summary>
	    private bool hasAttachments;
	    private Importance importance = Importance.None;
	    private bool isApprovalRequest;
	    private bool isAutomaticForward;
	    private bool isAutomaticReply;
	    private bool isEncrypted;
	    private bool isMeetingRequest;
	    private bool isMeetingResponse;
	    private bool isNDR;
	    private bool isPermissionControlled;
	    private bool isReadReceipt;
	    private bool isSigned;
	    private bool isVoiceMail;
        private IList<string> itemClasses = new List<string>();
        private IList<string> messageClassifications = new List<string>();
	    private bool notSentToMe;
	    private bool sentCcMe;
	    private bool sentOnlyToMe;
        private IList<Mailbox> sentToAddresses = new List<Mailbox>();
	    private bool sentToMe;
	    private bool sentToOrCcMe;
	    private Sensitivity sensitivity = Sensitivity.None;
	    /// <summary>
	    /// A null range is left out of ToXml. Parse assigns it only when a WithinDateRange or
	    /// WithinSizeRange element is found.
	    /// </summary>
	    private RulePredicateDateRange withinDateRange;
	    private RulePredicateSizeRange withinSizeRange;

		/// <summary>
		/// Builds empty exceptions. If nothing is added, ToXml returns just
		/// "&lt;t:Exceptions&gt;&lt;/t:Exceptions&gt;".
		/// </summary>
		public RuleExceptions()
        {
        }

        /// <summary>
        /// Reads straight from the caller's reader, starting at its current node. The reader is
        /// left on the closing or self-closing Exceptions node, so the caller continues from there.
        /// </summary>
        internal RuleExceptions(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// The do-while checks the current node before the first Read, so the reader can already
        /// sit on the Exceptions start tag. At most one branch runs per pass. Then the Exceptions
        /// check decides whether to stop, and otherwise Read moves one node on. An element that
        /// matches no branch is not skipped whole: the loop walks into its children one node at a
        /// time. A repeated list element adds more entries, and a repeated scalar element
        /// overwrites the earlier value. If the input ends before an Exceptions end node, Read
        /// returns false and the loop stops.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            do
            {
                // IsStartElement moves past whitespace and similar nodes to the next content node
                // before testing. The branches therefore see elements, not the whitespace between
                // them.
                if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == TYPE)
                {
                    // The inner loop collects every String child until it reaches this list's own
                    // end tag. For <t:Categories/> the start node itself is empty, so the end
                    // check breaks at once and nothing is added.
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            // ReadString returns the text of the String element and leaves the
                            // reader on the markup after it, normally the String end tag. The
                            // inner Read then steps past that tag.
                            string result = reader.ReadString();
                            categories.Add(result);
                        }

                        // This check is not guarded by IsStartElement, so it tests the node type
                        // directly. It catches both the closing tag and an empty start tag.
                        if (reader.LocalName == "Categories" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            // The break leaves the reader on the list's end node. The outer
                            // Exceptions check then fails and the outer Read moves on.
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsBodyStrings" && reader.NamespaceURI == TYPE)
                {
                    // Same collection pattern as Categories, but filling containsBodyStrings from
                    // String children.
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            containsBodyStrings.Add(result);
                        }

                        if (reader.LocalName == "ContainsBodyStrings" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsHeaderStrings" && reader.NamespaceURI == TYPE)
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            containsHeaderStrings.Add(result);
                        }

                        if (reader.LocalName == "ContainsHeaderStrings" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsRecipientStrings" && reader.NamespaceURI == TYPE)
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            containsRecipientStrings.Add(result);
                        }

                        if (reader.LocalName == "ContainsRecipientStrings" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsSenderStrings" && reader.NamespaceURI == TYPE)
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            containsSenderStrings.Add(result);
                        }

                        if (reader.LocalName == "ContainsSenderStrings" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsSubjectOrBodyStrings" && reader.NamespaceURI == TYPE)
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            containsSubjectOrBodyStrings.Add(result);
                        }

                        if (reader.LocalName == "ContainsSubjectOrBodyStrings" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsSubjectStrings" && reader.NamespaceURI == TYPE)
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            containsSubjectStrings.Add(result);
                        }

                        if (reader.LocalName == "ContainsSubjectStrings" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "FlaggedForAction" && reader.NamespaceURI == TYPE)
                {
                    // The text goes to EnumUtil as read. Unlike the Importance and Sensitivity
                    // branches, there is no empty-text check here.
                    string text = reader.ReadString();
                    flaggedForAction = EnumUtil.ParseFlaggedForAction(text);
                }
                else if (reader.IsStartElement() && reader.LocalName == "FromAddresses" && reader.NamespaceURI == TYPE)
                {
                    // Address children become Mailbox objects instead of strings. The loop ends on
                    // the FromAddresses end tag or on an empty FromAddresses element.
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == TYPE)
                        {
                            // The Mailbox constructor reads from the same reader, starting at this
                            // Address start tag. The end check and Read below carry on from
                            // wherever it leaves the reader.
                            Mailbox mailbox = new Mailbox(reader, "Address");
                            fromAddresses.Add(mailbox);
                        }

                        if (reader.LocalName == "FromAddresses" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "FromConnectedAccounts" && reader.NamespaceURI == TYPE)
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            fromConnectedAccounts.Add(result);
                        }

                        if (reader.LocalName == "FromConnectedAccounts" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == TYPE)
                {
                    // Empty text leaves the field unchanged, false by default. Convert.ToBoolean
                    // accepts "true" or "false" in any letter case, so "True" works, but "1"
                    // throws a FormatException that escapes Parse.
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        hasAttachments = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        // An empty Importance element keeps the value at None, so ToXml will leave
                        // it out again.
                        importance = EnumUtil.ParseImportance(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsApprovalRequest" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isApprovalRequest = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAutomaticForward" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isAutomaticForward = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAutomaticReply" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isAutomaticReply = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsEncrypted" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isEncrypted = Convert.ToBoolean(text);
                    }
                }

                else if (reader.IsStartElement() && reader.LocalName == "IsMeetingRequest" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isMeetingRequest = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsMeetingResponse" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isMeetingResponse = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsNDR" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isNDR = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsPermissionControlled" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isPermissionControlled = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceipt" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isReadReceipt = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsSigned" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isSigned = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsVoicemail" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        isVoiceMail = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClasses" && reader.NamespaceURI == TYPE)
                {
                    // Same String-collection pattern, filling itemClasses until the ItemClasses
                    // end tag or an empty ItemClasses element.
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            itemClasses.Add(result);
                        }

                        if (reader.LocalName == "ItemClasses" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageClassifications" && reader.NamespaceURI == TYPE)
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TYPE)
                        {
                            string result = reader.ReadString();
                            messageClassifications.Add(result);
                        }

                        if (reader.LocalName == "MessageClassifications" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "NotSentToMe" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        notSentToMe = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentCcMe" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        sentCcMe = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentOnlyToMe" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        sentOnlyToMe = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentToAddresses" && reader.NamespaceURI == TYPE)
                {
                    // Same Mailbox pattern as FromAddresses. Each Address start tag inside
                    // SentToAddresses is read by a new Mailbox from the shared reader.
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == TYPE)
                        {
                            Mailbox mailbox = new Mailbox(reader, "Address");
                            sentToAddresses.Add(mailbox);
                        }

                        if (reader.LocalName == "SentToAddresses" && reader.NamespaceURI == TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }
                    } while (reader.Read());
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentToMe" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        sentToMe = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentToOrCcMe" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        sentToOrCcMe = Convert.ToBoolean(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == TYPE)
                {
                    string text = reader.ReadString();
                    if (text != null && text.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(text);
                    }
                }

                else if (reader.IsStartElement() && reader.LocalName == "WithinDateRange" && reader.NamespaceURI == TYPE)
                {
                    // The range object is built from the shared reader at the WithinDateRange
                    // start tag. Parse then continues from wherever that constructor leaves the
                    // reader.
                    withinDateRange = new RulePredicateDateRange(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "WithinSizeRange" && reader.NamespaceURI == TYPE)
                {
                    withinSizeRange = new RulePredicateSizeRange(reader);
                }

                // This test runs after the branches on every pass, including the first. If the
                // first node is <t:Exceptions/>, no branch matches, IsEmptyElement is true, and
                // the method returns with all defaults. On a non-empty start tag, neither case
                // applies and parsing goes on.
                if (reader.LocalName == "Exceptions" && reader.NamespaceURI == TYPE)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Break and return both skip the while condition, so no further Read
                        // happens. The reader stays on the Exceptions node for the caller.
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

            } while (reader.Read());
        }

        /// <summary>
        /// Builds the markup by plain string concatenation in a fixed order that mirrors the
        /// branches in Parse. Names use the t: prefix and no namespace is declared, so the result
        /// only works inside markup that binds t to the types namespace.
        /// </summary>
        internal string ToXml()
        {
            string result = "";
            result += "<t:Exceptions>";

            // The wrapper is written whenever the list has entries, even if they are all null. For
            // example, a list holding only null yields "<t:Categories></t:Categories>". A list
            // holding "A" and null yields one String element for "A" inside the wrapper.
            if (categories.Count > 0)
            {
                result += "<t:Categories>";

                for (int i = 0; i < categories.Count; i++)
                {
                    // Null entries are skipped. Non-null ones pass through
                    // Util.EncodeEscapeCharacters before being placed between String tags.
                    if (categories[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }
                
                result += "</t:Categories>";
            }

            if (containsBodyStrings.Count > 0)
            {
                result += "<t:ContainsBodyStrings>";

                for (int i = 0; i < containsBodyStrings.Count; i++)
                {
                    if (containsBodyStrings[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(containsBodyStrings[i]) + "</t:String>";
                    }
                }

                result += "</t:ContainsBodyStrings>";
            }

            if (containsHeaderStrings.Count > 0)
            {
                result += "<t:ContainsHeaderStrings>";

                for (int i = 0; i < containsHeaderStrings.Count; i++)
                {
                    if (containsHeaderStrings[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(containsHeaderStrings[i]) + "</t:String>";
                    }
                }

                result += "</t:ContainsHeaderStrings>";
            }

            if (containsRecipientStrings.Count > 0)
            {
                result += "<t:ContainsRecipientStrings>";

                for (int i = 0; i < containsRecipientStrings.Count; i++)
                {
                    if (containsRecipientStrings[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(containsRecipientStrings[i]) + "</t:String>";
                    }
                }

                result += "</t:ContainsRecipientStrings>";
            }

            if (containsSenderStrings.Count > 0)
            {
                result += "<t:ContainsSenderStrings>";

                for (int i = 0; i < containsSenderStrings.Count; i++)
                {
                    if (containsSenderStrings[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(containsSenderStrings[i]) + "</t:String>";
                    }
                }

                result += "</t:ContainsSenderStrings>";
            }

            if (containsSubjectOrBodyStrings.Count > 0)
            {
                result += "<t:ContainsSubjectOrBodyStrings>";

                for (int i = 0; i < containsSubjectOrBodyStrings.Count; i++)
                {
                    if (containsSubjectOrBodyStrings[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(containsSubjectOrBodyStrings[i]) + "</t:String>";
                    }
                }

                result += "</t:ContainsSubjectOrBodyStrings>";
            }
            
            if (containsSubjectStrings.Count > 0)
            {
                result += "<t:ContainsSubjectStrings>";

                for (int i = 0; i < containsSubjectStrings.Count; i++)
                {
                    if (containsSubjectStrings[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(containsSubjectStrings[i]) + "</t:String>";
                    }
                }

                result += "</t:ContainsSubjectStrings>";
            }

            if (flaggedForAction != FlaggedForAction.None)
            {
                // This EnumUtil overload takes the enum value and returns the text written inside
                // the element.
                result += "<t:FlaggedForAction>" + EnumUtil.ParseFlaggedForAction(flaggedForAction) + "</t:FlaggedForAction>";
            }

            if (fromAddresses.Count > 0)
            {
                result += "<t:FromAddresses>";

                // There is no null check here, unlike the string lists. Each entry must be a
                // non-null Mailbox because ToXml("t:Address") is called on it to produce its own
                // Address element.
                for (int i = 0; i < fromAddresses.Count; i++)
                {
                    result += fromAddresses[i].ToXml("t:Address");
                }

                result += "</t:FromAddresses>";
            }

            if (fromConnectedAccounts.Count > 0)
            {
                result += "<t:FromConnectedAccounts>";

                for (int i = 0; i < fromConnectedAccounts.Count; i++)
                {
                    if (fromConnectedAccounts[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(fromConnectedAccounts[i]) + "</t:String>";
                    }
                }

                result += "</t:FromConnectedAccounts>";
            }

            if (hasAttachments)
            {
                // Only the literal "true" is ever written. A false flag is left out entirely,
                // matching the "not set" meaning that Parse gives to a missing element.
                result += "<t:HasAttachments>true</t:HasAttachments>";
            }

            if (importance != Importance.None)
            {
                result += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            if (isApprovalRequest)
            {
                result += "<t:IsApprovalRequest>true</t:IsApprovalRequest>";
            }

            if (isAutomaticForward)
            {
                result += "<t:IsAutomaticForward>true</t:IsAutomaticForward>";
            }

            if (isAutomaticReply)
            {
                result += "<t:IsAutomaticReply>true</t:IsAutomaticReply>";
            }

            if (isEncrypted)
            {
                result += "<t:IsEncrypted>true</t:IsEncrypted>";
            }

            if (isMeetingRequest)
            {
                result += "<t:IsMeetingRequest>true</t:IsMeetingRequest>";
            }

            if (isMeetingResponse)
            {
                result += "<t:IsMeetingResponse>true</t:IsMeetingResponse>";
            }

            if (isNDR)
            {
                result += "<t:IsNDR>true</t:IsNDR>";
            }

            if (isPermissionControlled)
            {
                result += "<t:IsPermissionControlled>true</t:IsPermissionControlled>";
            }

            if (isReadReceipt)
            {
                result += "<t:IsReadReceipt>true</t:IsReadReceipt>";
            }

            if (isSigned)
            {
                result += "<t:IsSigned>true</t:IsSigned>";
            }

            if (isVoiceMail)
            {
                // Written as "IsVoicemail", the same casing Parse matches.
                result += "<t:IsVoicemail>true</t:IsVoicemail>";
            }

            if (itemClasses.Count > 0)
            {
                result += "<t:ItemClasses>";

                for (int i = 0; i < itemClasses.Count; i++)
                {
                    if (itemClasses[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(itemClasses[i]) + "</t:String>";
                    }
                }

                result += "</t:ItemClasses>";
            }

            if (messageClassifications.Count > 0)
            {
                result += "<t:MessageClassifications>";

                for (int i = 0; i < messageClassifications.Count; i++)
                {
                    if (messageClassifications[i] != null)
                    {
                        result += "<t:String>" + Util.EncodeEscapeCharacters(messageClassifications[i]) + "</t:String>";
                    }
                }

                result += "</t:MessageClassifications>";
            }

            if (notSentToMe)
            {
                result += "<t:NotSentToMe>true</t:NotSentToMe>";
            }

            if (sentCcMe)
            {
                result += "<t:SentCcMe>true</t:SentCcMe>";
            }

            if (sentOnlyToMe)
            {
                result += "<t:SentOnlyToMe>true</t:SentOnlyToMe>";
            }

            if (sentToAddresses.Count > 0)
            {
                result += "<t:SentToAddresses>";

                for (int i = 0; i < sentToAddresses.Count; i++)
                {
                    // Same rule as FromAddresses: each entry must be non-null because it renders
                    // itself as a t:Address element.
                    result += sentToAddresses[i].ToXml("t:Address");
                }

                result += "</t:SentToAddresses>";
            }

            if (sentToMe)
            {
                result += "<t:SentToMe>true</t:SentToMe>";
            }

            if (sentToOrCcMe)
            {
                result += "<t:SentToOrCcMe>true</t:SentToOrCcMe>";
            }

            if (sensitivity != Sensitivity.None)
            {
                result += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (withinDateRange != null)
            {
                // The range object supplies its own markup, which is added unchanged between the
                // Sensitivity element and the closing tag.
                result += withinDateRange.ToXml();
            }

            if (withinSizeRange != null)
            {
                result += withinSizeRange.ToXml();
            }

            // The closing tag is always written, so the result is a complete Exceptions element
            // even when every condition is empty.
            result += "</t:Exceptions>";

            return result;
        }

		/// <summary>
		/// Returns the live list itself, not a copy. Items added or removed by a caller appear in
		/// the next ToXml, and there is no setter to swap the list out.
		/// </summary>
		public IList<string> Categories
		{
			get
			{
				return categories;
			}
		}

		public IList<string> ContainsBodyStrings
		{
			get
			{
				return containsBodyStrings;
			}
		}

		public IList<string> ContainsHeaderStrings
		{
			get
			{
				return containsHeaderStrings;
			}
		}

		public IList<string> ContainsRecipientStrings
		{
			get
			{
				return containsRecipientStrings;
			}
		}

		public IList<string> ContainsSenderStrings
		{
			get
			{
				return containsSenderStrings;
			}
		}

		public IList<string> ContainsSubjectOrBodyStrings
		{
			get
			{
				return containsSubjectOrBodyStrings;
			}
		}

		public IList<string> ContainsSubjectStrings
		{
			get
			{
				return containsSubjectStrings;
			}
		}

		/// <summary>
		/// Setting None removes the element from ToXml output. No other value is checked here.
		/// </summary>
		public FlaggedForAction FlaggedForAction
		{
			get
			{
				return flaggedForAction;
			}
			set
			{
				flaggedForAction = value;
			}
		}

		/// <summary>
		/// Callers add Mailbox objects to this live list directly. Each one added must be non-null,
		/// because ToXml calls ToXml("t:Address") on every entry.
		/// </summary>
		public IList<Mailbox> FromAddresses
		{
			get
			{
				return fromAddresses;
			}
		}

		public IList<string> FromConnectedAccounts
		{
			get
			{
				return fromConnectedAccounts;
			}
		}

		/// <summary>
		/// Stores the value as given. Only true has any effect on ToXml, which writes
		/// "&lt;t:HasAttachments&gt;true&lt;/t:HasAttachments&gt;".
		/// </summary>
		public bool HasAttachments
		{
			get
			{
				return hasAttachments;
			}
			set
			{
				hasAttachments = value;
			}
		}

		/// <summary>
		/// Importance.None acts as "not set", and ToXml leaves the element out. Any other value is
		/// converted to text by EnumUtil when written.
		/// </summary>
		public Importance Importance
		{
			get
			{
				return importance;
			}
			set
			{
				importance = value;
			}
		}

		public bool IsApprovalRequest
		{
			get
			{
				return isApprovalRequest;
			}
			set
			{
				isApprovalRequest = value;
			}
		}

		public bool IsAutomaticForward
		{
			get
			{
				return isAutomaticForward;
			}
			set
			{
				isAutomaticForward = value;
			}
		}

		public bool IsAutomaticReply
		{
			get
			{
				return isAutomaticReply;
			}
			set
			{
				isAutomaticReply = value;
			}
		}

		public bool IsEncrypted
		{
			get
			{
				return isEncrypted;
			}
			set
			{
				isEncrypted = value;
			}
		}

		public bool IsMeetingRequest
		{
			get
			{
				return isMeetingRequest;
			}
			set
			{
				isMeetingRequest = value;
			}
		}

		public bool IsMeetingResponse
		{
			get
			{
				return isMeetingResponse;
			}
			set
			{
				isMeetingResponse = value;
			}
		}

		public bool IsNDR
		{
			get
			{
				return isNDR;
			}
			set
			{
				isNDR = value;
			}
		}

		public bool IsPermissionControlled
		{
			get
			{
				return isPermissionControlled;
			}
			set
			{
				isPermissionControlled = value;
			}
		}

		public bool IsReadReceipt
		{
			get
			{
				return isReadReceipt;
			}
			set
			{
				isReadReceipt = value;
			}
		}

		public bool IsSigned
		{
			get
			{
				return isSigned;
			}
			set
			{
				isSigned = value;
			}
		}

		/// <summary>
		/// Backs the element spelled "IsVoicemail" in both Parse and ToXml, despite the different
		/// casing of this property name.
		/// </summary>
		public bool IsVoiceMail
		{
			get
			{
				return isVoiceMail;
			}
			set
			{
				isVoiceMail = value;
			}
		}

		/// <summary>
		/// Live list with no setter. Null items are kept here but skipped by ToXml, while the
		/// ItemClasses wrapper is still written whenever the count is above zero.
		/// </summary>
		public IList<string> ItemClasses
		{
			get
			{
				return itemClasses;
			}
		}

		public IList<string> MessageClassifications
		{
			get
			{
				return messageClassifications;
			}
		}

		/// <summary>
		/// Only true is written. Setting it to false makes it disappear from the XML rather than
		/// being sent as false.
		/// </summary>
		public bool NotSentToMe
		{
			get
			{
				return notSentToMe;
			}
			set
			{
				notSentToMe = value;
			}
		}

		public bool SentCcMe
		{
			get
			{
				return sentCcMe;
			}
			set
			{
				sentCcMe = value;
			}
		}

		public bool SentOnlyToMe
		{
			get
			{
				return sentOnlyToMe;
			}
			set
			{
				sentOnlyToMe = value;
			}
		}

		/// <summary>
		/// Live list of Mailbox objects, filled by Parse from Address children and written back as
		/// t:Address elements. Entries must be non-null for ToXml.
		/// </summary>
		public IList<Mailbox> SentToAddresses
		{
			get
			{
				return sentToAddresses;
			}
		}

		public bool SentToMe
		{
			get
			{
				return sentToMe;
			}
			set
			{
				sentToMe = value;
			}
		}

		public bool SentToOrCcMe
		{
			get
			{
				return sentToOrCcMe;
			}
			set
			{
				sentToOrCcMe = value;
			}
		}

		/// <summary>
		/// Sensitivity.None acts as "not set" and keeps the element out of ToXml. Parse also leaves
		/// it at None when the element text is empty.
		/// </summary>
		public Sensitivity Sensitivity
		{
			get
			{
				return sensitivity;
			}
			set
			{
				sensitivity = value;
			}
		}

		/// <summary>
		/// Assigning null removes the WithinDateRange condition from ToXml. Any non-null object is
		/// written through its own ToXml.
		/// </summary>
		public RulePredicateDateRange WithinDateRange
		{
			get
			{
				return withinDateRange;
			}
			set
			{
				withinDateRange = value;
			}
		}

		/// <summary>
		/// Same as WithinDateRange: null leaves the size condition out, and a non-null value is
		/// written last, just before the closing Exceptions tag.
		/// </summary>
		public RulePredicateSizeRange WithinSizeRange
		{
			get
			{
				return withinSizeRange;
			}
			set
			{
				withinSizeRange = value;
			}
		}
	}
}
