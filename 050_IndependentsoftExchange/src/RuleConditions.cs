/*
 * Reads and writes the set of conditions that decide when a mailbox rule fires, as EWS "types"
 * namespace XML. The internal constructor walks an XmlTextReader through one Conditions element
 * and fills private fields: string lists, Mailbox lists, booleans, three enums and two range
 * objects. ToXml turns those same fields back into a "t:"-prefixed Conditions fragment, writing
 * only values that differ from their defaults. Callers either build an instance through the public
 * properties and call ToXml, or get one parsed from a response. Both directions share the field
 * set, so a new condition needs a property, a Parse branch and a ToXml block.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// The conditions that define when a rule is triggered.
    /// </summary>
    public class RuleConditions
    {
        /// <summary>
        /// Leaves every field at its initializer: empty lists, false flags, None enums and null
        /// ranges. ToXml on such an instance yields just
        /// "&lt;t:Conditions&gt;&lt;/t:Conditions&gt;".
        /// </summary>
        public RuleConditions()
        {
        }

        /// <summary>
        /// The reader must be positioned on the Conditions start element, or just before it. When
        /// the constructor returns, the reader is on the Conditions end tag, or still on the
        /// element itself if it was empty, and the caller continues from there.
        /// </summary>
        internal RuleConditions(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// A single forward pass. Each outer iteration tests the current node against every known
        /// child name, lets the matching branch consume that child, and then checks whether the
        /// enclosing Conditions element has ended.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // Exits only through the Conditions test at the bottom. The return value of
            // reader.Read is ignored, so the loop ends only if a Conditions end tag or empty
            // Conditions element is reached.
            while(true)
            {
                // IsStartElement calls MoveToContent before testing, so whitespace and comments
                // between siblings are skipped here. A child with a known local name in any other
                // namespace matches no branch and is skipped by the Read at the bottom.
                if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects String children until this container closes. For <t:Categories/>,
                    // the first pass sees IsEmptyElement on the container itself and leaves
                    // without reading any further.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // ReadString returns the element's text content, so
                            // <t:String>Red</t:String> adds "Red". Repeated values are kept in
                            // document order, so two "Red" entries give a two-item list.
                            string value = reader.ReadString();
                            categories.Add(value);
                        }

                        // Tests both end forms because an empty container never produces an
                        // EndElement node. This exit test is the inner loop's only way out, so its
                        // name must match the container the branch opened.
                        if (reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        // Moves one node forward. Nodes that are neither a String start tag nor
                        // this container's end, such as text or String end tags, are stepped over
                        // here.
                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsBodyStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Same collection loop as Categories, with ContainsBodyStrings as its exit
                    // name. Each list branch below follows this shape, and differs only in the
                    // element names and the target list.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            // Appends to the list created by the field initializer. Parsing
                            // happens only from the constructor, so the list starts out empty.
                            containsBodyStrings.Add(value);
                        }

                        if (reader.LocalName == "ContainsBodyStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsHeaderStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            containsHeaderStrings.Add(value);
                        }

                        if (reader.LocalName == "ContainsHeaderStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsRecipientStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            containsRecipientStrings.Add(value);
                        }

                        if (reader.LocalName == "ContainsRecipientStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsSenderStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            containsSenderStrings.Add(value);
                        }

                        if (reader.LocalName == "ContainsSenderStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsSubjectOrBodyStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            containsSubjectOrBodyStrings.Add(value);
                        }

                        if (reader.LocalName == "ContainsSubjectOrBodyStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContainsSubjectStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            containsSubjectStrings.Add(value);
                        }

                        if (reader.LocalName == "ContainsSubjectStrings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "FlaggedForAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();
                    // The element text goes to EnumUtil with no emptiness check, unlike Importance
                    // and Sensitivity. Whatever ParseFlaggedForAction returns for the given text,
                    // including an empty string, becomes the field value.
                    flaggedForAction = EnumUtil.ParseFlaggedForAction(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "FromAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The Mailbox reader constructor is given the element name "Address",
                            // and this loop then resumes from wherever that constructor leaves the
                            // reader. The exit test below still needs the FromAddresses end tag.
                            Mailbox value = new Mailbox(reader, "Address");
                            fromAddresses.Add(value);
                        }

                        if (reader.LocalName == "FromAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "FromConnectedAccounts" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Connected-account entries are kept as plain strings, unlike
                            // FromAddresses, which holds parsed Mailbox objects.
                            string value = reader.ReadString();
                            fromConnectedAccounts.Add(value);
                        }

                        if (reader.LocalName == "FromConnectedAccounts" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    // An element with no text, such as <t:HasAttachments/> or
                    // <t:HasAttachments></t:HasAttachments>, leaves the field at its default of
                    // false. Boolean.Parse is never reached for those.
                    if (value != null && value.Length > 0)
                    {
                        // Boolean.Parse accepts "true" or "false" in any letter case, with
                        // surrounding whitespace ignored. Text such as "1" makes it throw
                        // FormatException, which ends the whole parse.
                        hasAttachments = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // Converts the text to the Importance enum through EnumUtil. Empty text
                        // keeps the field at Importance.None, which ToXml treats as "not set".
                        importance = EnumUtil.ParseImportance(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsApprovalRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isApprovalRequest = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAutomaticForward" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // Same guarded boolean pattern as HasAttachments. Every flag branch below
                        // works this way, each feeding its own field.
                        isAutomaticForward = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAutomaticReply" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isAutomaticReply = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsEncrypted" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isEncrypted = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsMeetingRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isMeetingRequest = Boolean.Parse(value);
                    }                    
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsMeetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isMeetingResponse = Boolean.Parse(value);
                    }                    
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsNDR" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isNDR = Boolean.Parse(value);
                    }                    
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsPermissionControlled" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isPermissionControlled = Boolean.Parse(value);
                    }                    
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isReadReceipt = Boolean.Parse(value);
                    }                    
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsSigned" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isSigned = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsVoicemail" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // The element is spelled "IsVoicemail", but the field is isVoiceMail.
                        // ToXml writes the same lowercase-m spelling, so the two directions stay
                        // symmetric.
                        isVoiceMail = Boolean.Parse(value);
                    }                    
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClasses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            // Item class values are stored as given, with no checking against
                            // known classes.
                            itemClasses.Add(value);
                        }

                        if (reader.LocalName == "ItemClasses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageClassifications" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            messageClassifications.Add(value);
                        }

                        if (reader.LocalName == "MessageClassifications" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "NotSentToMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // Parsed like the other flags. An explicit "false" and an absent element
                        // both leave this field false, so the two cases cannot be told apart
                        // afterwards.
                        notSentToMe = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentCcMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        sentCcMe = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentOnlyToMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        sentOnlyToMe = Boolean.Parse(value);
                    }                    
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentToAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Same Mailbox-per-Address handling as FromAddresses, here filling the
                            // recipient list and exiting on the SentToAddresses end tag.
                            Mailbox value = new Mailbox(reader, "Address");
                            sentToAddresses.Add(value);
                        }

                        if (reader.LocalName == "SentToAddresses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentToMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        sentToMe = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "SentToOrCcMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        sentToOrCcMe = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // Same guarded conversion as Importance. Empty text keeps
                        // Sensitivity.None.
                        sensitivity = EnumUtil.ParseSensitivity(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "WithinDateRange" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Parsing of the whole WithinDateRange element is left to
                    // RulePredicateDateRange's reader constructor. A second WithinDateRange
                    // element would replace the first object.
                    withinDateRange = new RulePredicateDateRange(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "WithinSizeRange" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The size range is handled the same way, through RulePredicateSizeRange's
                    // reader constructor.
                    withinSizeRange = new RulePredicateSizeRange(reader);
                }

                // Runs after the branch in the same iteration, so the node a branch stops on is
                // also tested as a possible Conditions end. The Conditions start tag itself passes
                // through here without stopping the loop, and Read moves past it.
                if (reader.LocalName == "Conditions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Stops with the reader on the Conditions end tag, which is left for the
                        // caller to read past.
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        // An empty <t:Conditions/> has no end tag to wait for, so parsing stops at
                        // once with every field at its default.
                        return;
                    }
                }

                // Also the path for any unrecognized child. Its start tag is stepped over here,
                // and its content is passed by later iterations because none of it matches a
                // branch.
                reader.Read();
            }
        }

        /// <summary>
        /// Builds the fragment by string concatenation, in a fixed order that mirrors Parse's
        /// branch order. For example, categories ["Red"] with HasAttachments true gives
        /// "&lt;t:Conditions&gt;&lt;t:Categories&gt;&lt;t:String&gt;Red&lt;/t:String&gt;&lt;/t:Categories&gt;&lt;t:HasAttachments&gt;true&lt;/t:HasAttachments&gt;&lt;/t:Conditions&gt;".
        /// </summary>
        internal string ToXml()
        {
            // No xmlns declaration is written for the "t" prefix, so the fragment is only
            // well-formed inside an element that binds it.
            string xml = "<t:Conditions>";

            // Empty lists produce no container at all. A list holding only null entries still
            // produces an empty container, because the count test comes before the per-item null
            // checks.
            if (categories.Count > 0)
            {
                xml += "<t:Categories>";

                for (int i = 0; i < categories.Count; i++)
                {
                    if (categories[i] != null)
                    {
                        // Null entries are skipped without output, and each remaining value passes
                        // through Util.EncodeEscapeCharacters before being placed between String
                        // tags.
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }

                xml += "</t:Categories>";
            }

            if (containsBodyStrings.Count > 0)
            {
                xml += "<t:ContainsBodyStrings>";

                for (int i = 0; i < containsBodyStrings.Count; i++)
                {
                    if (containsBodyStrings[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(containsBodyStrings[i]) + "</t:String>";
                    }
                }

                xml += "</t:ContainsBodyStrings>";
            }

            if (containsHeaderStrings.Count > 0)
            {
                xml += "<t:ContainsHeaderStrings>";

                for (int i = 0; i < containsHeaderStrings.Count; i++)
                {
                    if (containsHeaderStrings[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(containsHeaderStrings[i]) + "</t:String>";
                    }
                }

                xml += "</t:ContainsHeaderStrings>";
            }

            if (containsRecipientStrings.Count > 0)
            {
                xml += "<t:ContainsRecipientStrings>";

                for (int i = 0; i < containsRecipientStrings.Count; i++)
                {
                    if (containsRecipientStrings[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(containsRecipientStrings[i]) + "</t:String>";
                    }
                }

                xml += "</t:ContainsRecipientStrings>";
            }

            if (containsSenderStrings.Count > 0)
            {
                xml += "<t:ContainsSenderStrings>";

                for (int i = 0; i < containsSenderStrings.Count; i++)
                {
                    if (containsSenderStrings[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(containsSenderStrings[i]) + "</t:String>";
                    }
                }

                xml += "</t:ContainsSenderStrings>";
            }

            if (containsSubjectOrBodyStrings.Count > 0)
            {
                xml += "<t:ContainsSubjectOrBodyStrings>";

                for (int i = 0; i < containsSubjectOrBodyStrings.Count; i++)
                {
                    if (containsSubjectOrBodyStrings[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(containsSubjectOrBodyStrings[i]) + "</t:String>";
                    }
                }

                xml += "</t:ContainsSubjectOrBodyStrings>";
            }

            if (containsSubjectStrings.Count > 0)
            {
                xml += "<t:ContainsSubjectStrings>";

                for (int i = 0; i < containsSubjectStrings.Count; i++)
                {
                    if (containsSubjectStrings[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(containsSubjectStrings[i]) + "</t:String>";
                    }
                }

                xml += "</t:ContainsSubjectStrings>";
            }

            // None means "not set" and is left out. Other values are turned into element text by
            // the enum-to-string overload of EnumUtil.ParseFlaggedForAction.
            if (flaggedForAction != FlaggedForAction.None)
            {
                xml += "<t:FlaggedForAction>" + EnumUtil.ParseFlaggedForAction(flaggedForAction) + "</t:FlaggedForAction>";
            }

            if (fromAddresses.Count > 0)
            {
                xml += "<t:FromAddresses>";

                for (int i = 0; i < fromAddresses.Count; i++)
                {
                    // Each Mailbox writes its own t:Address element. Entries are not null-checked
                    // here, so a null in the list throws NullReferenceException.
                    xml += fromAddresses[i].ToXml("t:Address");
                }

                xml += "</t:FromAddresses>";
            }

            if (fromConnectedAccounts.Count > 0)
            {
                xml += "<t:FromConnectedAccounts>";

                for (int i = 0; i < fromConnectedAccounts.Count; i++)
                {
                    if (fromConnectedAccounts[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(fromConnectedAccounts[i]) + "</t:String>";
                    }
                }

                xml += "</t:FromConnectedAccounts>";
            }

            // Flags are written only when true, so a false value is never sent. Setting a flag to
            // false is therefore the same as leaving that condition out.
            if (hasAttachments == true)
            {
                xml += "<t:HasAttachments>true</t:HasAttachments>";
            }

            // Written only when not Importance.None, using EnumUtil's enum-to-string overload.
            if (importance != Importance.None)
            {
                xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            if (isApprovalRequest == true)
            {
                xml += "<t:IsApprovalRequest>true</t:IsApprovalRequest>";
            }

            if (isAutomaticForward == true)
            {
                xml += "<t:IsAutomaticForward>true</t:IsAutomaticForward>";
            }

            if (isAutomaticReply == true)
            {
                xml += "<t:IsAutomaticReply>true</t:IsAutomaticReply>";
            }

            if (isEncrypted == true)
            {
                xml += "<t:IsEncrypted>true</t:IsEncrypted>";
            }

            if (isMeetingRequest == true)
            {
                xml += "<t:IsMeetingRequest>true</t:IsMeetingRequest>";
            }

            if (isMeetingResponse == true)
            {
                xml += "<t:IsMeetingResponse>true</t:IsMeetingResponse>";
            }

            if (isNDR == true)
            {
                xml += "<t:IsNDR>true</t:IsNDR>";
            }

            if (isPermissionControlled == true)
            {
                xml += "<t:IsPermissionControlled>true</t:IsPermissionControlled>";
            }

            if (isReadReceipt == true)
            {
                xml += "<t:IsReadReceipt>true</t:IsReadReceipt>";
            }

            if (isSigned == true)
            {
                xml += "<t:IsSigned>true</t:IsSigned>";
            }

            if (isVoiceMail == true)
            {
                // Uses the "IsVoicemail" spelling that Parse also matches.
                xml += "<t:IsVoicemail>true</t:IsVoicemail>";
            }

            if (itemClasses.Count > 0)
            {
                xml += "<t:ItemClasses>";

                for (int i = 0; i < itemClasses.Count; i++)
                {
                    if (itemClasses[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(itemClasses[i]) + "</t:String>";
                    }
                }

                xml += "</t:ItemClasses>";
            }

            if (messageClassifications.Count > 0)
            {
                xml += "<t:MessageClassifications>";

                for (int i = 0; i < messageClassifications.Count; i++)
                {
                    if (messageClassifications[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(messageClassifications[i]) + "</t:String>";
                    }
                }

                xml += "</t:MessageClassifications>";
            }

            if (notSentToMe == true)
            {
                xml += "<t:NotSentToMe>true</t:NotSentToMe>";
            }

            if (sentCcMe == true)
            {
                xml += "<t:SentCcMe>true</t:SentCcMe>";
            }

            if (sentOnlyToMe == true)
            {
                xml += "<t:SentOnlyToMe>true</t:SentOnlyToMe>";
            }

            if (sentToAddresses.Count > 0)
            {
                xml += "<t:SentToAddresses>";

                for (int i = 0; i < sentToAddresses.Count; i++)
                {
                    // Same per-Mailbox serialization as FromAddresses, so a null entry fails in
                    // the same way.
                    xml += sentToAddresses[i].ToXml("t:Address");
                }

                xml += "</t:SentToAddresses>";
            }

            if (sentToMe == true)
            {
                xml += "<t:SentToMe>true</t:SentToMe>";
            }

            if (sentToOrCcMe == true)
            {
                xml += "<t:SentToOrCcMe>true</t:SentToOrCcMe>";
            }

            // Written only when not Sensitivity.None.
            if (sensitivity != Sensitivity.None)
            {
                xml += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            // A null range means "no condition". When set, the range object writes its own
            // complete element into the fragment.
            if (withinDateRange != null)
            {
                xml += withinDateRange.ToXml();
            }

            if (withinSizeRange != null)
            {
                xml += withinSizeRange.ToXml();
            }

            // Closes the root element opened at the start of the method, so the result is always
            // one Conditions element, even when no condition is set.
            xml += "</t:Conditions>";

            return xml;
        }

        /// <summary>
        /// A list of categories of a message.
        /// </summary>
        public IList<string> Categories
        {
            // Returns the live list rather than a copy, so callers add conditions by mutating it.
            // There is no setter, so this list is never replaced or null.
            get { return categories; }
        }

        /// <summary>
        /// A list of strings contained in the body of a message.
        /// </summary>
        public IList<string> ContainsBodyStrings
        {
            get { return containsBodyStrings; }
        }

        /// <summary>
        /// A list of strings contained in the header of a message.
        /// </summary>
        public IList<string> ContainsHeaderStrings
        {
            get { return containsHeaderStrings; }
        }

        /// <summary>
        /// A list of strings contained in the recipient fields of a message: To, Cc, and Bcc.
        /// </summary>
        public IList<string> ContainsRecipientStrings
        {
            get { return containsRecipientStrings; }
        }

        /// <summary>
        /// A list of strings contained in the sender fields of a message.
        /// </summary>
        public IList<string> ContainsSenderStrings
        {
            get { return containsSenderStrings; }
        }

        /// <summary>
        /// A list of strings contained in the subject or the body of a message.
        /// </summary>
        public IList<string> ContainsSubjectOrBodyStrings
        {
            get { return containsSubjectOrBodyStrings; }
        }

        /// <summary>
        /// A list of strings contained in the subject of a message.
        /// </summary>
        public IList<string> ContainsSubjectStrings
        {
            get { return containsSubjectStrings; }
        }

        /// <summary>
        /// Indicates whether an incoming message is flagged for action.
        /// </summary>
        public FlaggedForAction FlaggedForAction
        {
            // No validation is done here. Setting FlaggedForAction.None removes the condition from
            // ToXml output.
            get { return flaggedForAction; }
            set { flaggedForAction = value; }
        }

        /// <summary>
        /// Indicates whether messages are from specified senders. The list of Mailbox objects contains the SMTP addresses for senders..
        /// </summary>
        public IList<Mailbox> FromAddresses
        {
            get { return fromAddresses; }
        }

        /// <summary>
        /// Indicates whether messages are sent from connected accounts.
        /// </summary>
        public IList<string> FromConnectedAccounts
        {
            get { return fromConnectedAccounts; }
        }

        /// <summary>
        /// Indicates whether the messages has attachments.
        /// </summary>
        public bool HasAttachments
        {
            // Because ToXml omits false values, this setter can only add the condition or drop it.
            // It cannot ask for messages without attachments.
            get { return hasAttachments; }
            set { hasAttachments = value; }
        }

        /// <summary>
        /// Indicates whether a message has an importance level.
        /// </summary>
        public Importance Importance
        {
            // Importance.None drops the condition from the output.
            get { return importance; }
            set { importance = value; }
        }

        /// <summary>
        /// Indicates whether the message is an approval request message.
        /// </summary>
        public bool IsApprovalRequest
        {
            get { return isApprovalRequest; }
            set { isApprovalRequest = value; }
        }

        /// <summary>
        /// Indicates whether a message is an automatic forward message.
        /// </summary>
        public bool IsAutomaticForward
        {
            get { return isAutomaticForward; }
            set { isAutomaticForward = value; }
        }

        /// <summary>
        /// Indicates whether a message is an automatic reply message.
        /// </summary>
        public bool IsAutomaticReply
        {
            get { return isAutomaticReply; }
            set { isAutomaticReply = value; }
        }

        /// <summary>
        /// Indicates whether a message is encrypted.
        /// </summary>
        public bool IsEncrypted
        {
            get { return isEncrypted; }
            set { isEncrypted = value; }
        }

        /// <summary>
        /// Indicates whether a message is a meeting request.
        /// </summary>
        public bool IsMeetingRequest
        {
            get { return isMeetingRequest; }
            set { isMeetingRequest = value; }
        }

        /// <summary>
        /// Indicates whether a message is a meeting response.
        /// </summary>
        public bool IsMeetingResponse
        {
            get { return isMeetingResponse; }
            set { isMeetingResponse = value; }
        }

        /// <summary>
        /// Indicates whether a message is a non-delivery receipt.
        /// </summary>
        public bool IsNDR
        {
            get { return isNDR; }
            set { isNDR = value; }
        }

        /// <summary>
        /// Indicates whether a message is permission controlled.
        /// </summary>
        public bool IsPermissionControlled
        {
            get { return isPermissionControlled; }
            set { isPermissionControlled = value; }
        }

        /// <summary>
        /// Indicates whether a message is a read receipt.
        /// </summary>
        public bool IsReadReceipt
        {
            get { return isReadReceipt; }
            set { isReadReceipt = value; }
        }

        /// <summary>
        /// Indicates whether a message is a digitally signed message.
        /// </summary>
        public bool IsSigned
        {
            get { return isSigned; }
            set { isSigned = value; }
        }

        /// <summary>
        /// Indicates whether a message is a voice message.
        /// </summary>
        public bool IsVoiceMail
        {
            get { return isVoiceMail; }
            set { isVoiceMail = value; }
        }

        /// <summary>
        /// A list of item class values.
        /// </summary>
        public IList<string> ItemClasses
        {
            get { return itemClasses; }
        }

        /// <summary>
        /// A list of message classification identifiers for which the rule is triggered on.
        /// </summary>
        public IList<string> MessageClassifications
        {
            get { return messageClassifications; }
        }

        /// <summary>
        /// Indicates whether the recipient is on neither the To nor CC line, but might be included on a distribution list. The rule can only examine the display name, so results sometimes can be misleading.
        /// </summary>
        public bool NotSentToMe
        {
            get { return notSentToMe; }
            set { notSentToMe = value; }
        }

        /// <summary>
        /// Indicates whether the recipient is on the CC line.
        /// </summary>
        public bool SentCcMe
        {
            get { return sentCcMe; }
            set { sentCcMe = value; }
        }

        /// <summary>
        /// Indicates whether you are the only recipient on the To line.
        /// </summary>
        public bool SentOnlyToMe
        {
            get { return sentOnlyToMe; }
            set { sentOnlyToMe = value; }
        }

        /// <summary>
        /// A list of SMTP addresses for recipients.
        /// </summary>
        public IList<Mailbox> SentToAddresses
        {
            get { return sentToAddresses; }
        }

        /// <summary>
        /// Indicates whether the recipient is on the To line.
        /// </summary>
        public bool SentToMe
        {
            get { return sentToMe; }
            set { sentToMe = value; }
        }

        /// <summary>
        /// Indicates whether the recipient is on either the To or CC line.
        /// </summary>
        public bool SentToOrCcMe
        {
            get { return sentToOrCcMe; }
            set { sentToOrCcMe = value; }
        }

        /// <summary>
        /// Indicates whether a message has a sensitivity level.
        /// </summary>
        public Sensitivity Sensitivity
        {
            get { return sensitivity; }
            set { sensitivity = value; }
        }

        /// <summary>
        /// The time span within which a message must be received to be considered relevant.
        /// </summary>
        public RulePredicateDateRange WithinDateRange
        {
            // Setting null removes the date condition. The stored object is serialized by its own
            // ToXml.
            get { return withinDateRange; }
            set { withinDateRange = value; }
        }

        /// <summary>
        /// The range of sizes within which a message must fall to be considered relevant.
        /// </summary>
        public RulePredicateSizeRange WithinSizeRange
        {
            get { return withinSizeRange; }
            set { withinSizeRange = value; }
        }

        /// <summary>
        /// Every list field is created here and never reassigned by the shown code. Parse and ToXml
        /// therefore use Count and Add without null checks on the lists themselves.
        /// </summary>
        private IList<string> categories = new List<string>();
        private IList<string> containsBodyStrings = new List<string>();
        private IList<string> containsHeaderStrings = new List<string>();
        private IList<string> containsRecipientStrings = new List<string>();
        private IList<string> containsSenderStrings = new List<string>();
        private IList<string> containsSubjectOrBodyStrings = new List<string>();
        private IList<string> containsSubjectStrings = new List<string>();
        /// <summary>
        /// None is the "unset" marker for this enum in both Parse and ToXml.
        /// </summary>
        private FlaggedForAction flaggedForAction = FlaggedForAction.None;
        private IList<Mailbox> fromAddresses = new List<Mailbox>();
        private IList<string> fromConnectedAccounts = new List<string>();
        /// <summary>
        /// Boolean flags default to false, which ToXml treats the same as absent.
        /// </summary>
        private bool hasAttachments = false;
        private Importance importance = Importance.None;
        private bool isApprovalRequest = false;
        private bool isAutomaticForward = false;
        private bool isAutomaticReply = false;
        private bool isEncrypted = false;
        private bool isMeetingRequest = false;
        private bool isMeetingResponse = false;
        private bool isNDR = false;
        private bool isPermissionControlled = false;
        private bool isReadReceipt = false;
        private bool isSigned = false;
        private bool isVoiceMail = false;
        private IList<string> itemClasses = new List<string>();
        private IList<string> messageClassifications = new List<string>();
        private bool notSentToMe = false;
        private bool sentCcMe = false;
        private bool sentOnlyToMe = false;
        private IList<Mailbox> sentToAddresses = new List<Mailbox>();
        private bool sentToMe = false;
        private bool sentToOrCcMe = false;
        private Sensitivity sensitivity = Sensitivity.None;
        /// <summary>
        /// Null until parsed or set by a caller. ToXml skips the range while it is null.
        /// </summary>
        private RulePredicateDateRange withinDateRange;
        private RulePredicateSizeRange withinSizeRange;
    }
}
