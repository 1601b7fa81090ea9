/*
 * Models one rule and converts it between XML and the object. The reader constructor walks the
 * child elements of a Rule in the types namespace, stores scalar fields directly, and passes the
 * reader to the RuleConditions, RuleExceptions and RuleActions constructors for their subtrees.
 * ToXml writes the t-prefixed form back in a fixed element order and emits nested parts only when
 * they are set. Priority starts at 1 and IsEnabled at true, and these defaults stand whenever the
 * parsed XML omits them.
 */
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
    public class Rule
    {
        /// <summary>
        /// Null for a rule built in code; ToXml then writes no RuleId.
        /// </summary>
        private string id;

        private string displayName;
        
        private bool isNotSupported;

        private bool isInError;

        private RuleConditions conditions;

        private RuleExceptions exceptions;

        private RuleActions actions;

        /// <summary>
        /// Kept when no Priority element is parsed. ToXml writes any value except int.MinValue.
        /// </summary>
        private int priority = 1;

        private bool isEnabled = true;
        
        public Rule()
        {
        }

        internal Rule(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Runs from the current position until the Rule end tag in the types namespace. The
            // Read at the bottom skips unrecognized elements.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "RuleId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    id = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Priority" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string priorityString = reader.ReadString();

                    if (priorityString != null && priorityString.Length > 0)
                    {
                        // Parsed with the invariant culture so the number is read the same way on
                        // every machine; non-numeric text throws.
                        priority = int.Parse(priorityString, CultureInfo.InvariantCulture);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsEnabled" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isEnabledString = reader.ReadString();

                    if (isEnabledString != null && isEnabledString.Length > 0)
                    {
                        // bool.Parse accepts true or false in any letter case and throws on other
                        // text, such as 1.
                        isEnabled = bool.Parse(isEnabledString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsNotSupported" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isNotSupportedString = reader.ReadString();

                    if (isNotSupportedString != null && isNotSupportedString.Length > 0)
                    {
                        isNotSupported = bool.Parse(isNotSupportedString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsInError" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isInErrorString = reader.ReadString();

                    if (isInErrorString != null && isInErrorString.Length > 0)
                    {
                        isInError = bool.Parse(isInErrorString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Conditions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The nested constructor receives the reader on the Conditions start tag and
                    // reads the element from there. The loop then continues from wherever that
                    // constructor leaves the reader.
                    conditions = new RuleConditions(reader);         
                }
                else if (reader.IsStartElement() && reader.LocalName == "Exceptions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    exceptions = new RuleExceptions(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Actions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    actions = new RuleActions(reader);
                }

                // A self-closing Rule returns at once and keeps all defaults; otherwise the loop
                // ends on the Rule end tag.
                if (reader.LocalName == "Rule" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

                reader.Read();
            }
        }

        /// <summary>
        /// Elements are written in the order RuleId, DisplayName, Priority, IsEnabled,
        /// IsNotSupported, IsInError, Conditions, Exceptions, Actions. IsEnabled is always written
        /// as true or false, while IsNotSupported and IsInError appear only when true. For example,
        /// an unchanged new Rule() yields
        /// &lt;t:Rule&gt;&lt;t:Priority&gt;1&lt;/t:Priority&gt;&lt;t:IsEnabled&gt;true&lt;/t:IsEnabled&gt;&lt;/t:Rule&gt;.
        /// </summary>
        internal string ToXml()
        {
            string xml = "<t:Rule>";

            if (id != null)
            {
                xml += "<t:RuleId>" + Util.EncodeEscapeCharacters(id) + "</t:RuleId>";
            }

            if (displayName != null)
            {
                xml += "<t:DisplayName>" + Util.EncodeEscapeCharacters(displayName) + "</t:DisplayName>";
            }

            // The check passes for every int except int.MinValue, so only a priority of
            // int.MinValue is left out.
            if (priority > int.MinValue)
            {
                xml += "<t:Priority>" + priority + "</t:Priority>";
            }

            if (isEnabled)
            {
                xml += "<t:IsEnabled>true</t:IsEnabled>";
            }
            else
            {
                xml += "<t:IsEnabled>false</t:IsEnabled>";
            }

            if (isNotSupported)
            {
                xml += "<t:IsNotSupported>true</t:IsNotSupported>";
            }

            if (isInError)
            {
                xml += "<t:IsInError>true</t:IsInError>";
            }

            // Each nested part produces its own XML, which is appended unchanged.
            if (conditions != null)
            {
                xml += conditions.ToXml();
            }

            if (exceptions != null)
            {
                xml += exceptions.ToXml();
            }

            if (actions != null)
            {
                xml += actions.ToXml();
            }
                     
            xml += "</t:Rule>";

            return xml;
        }

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        public int Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
            }
        }

        public bool IsNotSupported
        {
            get
            {
                return isNotSupported;
            }
            set
            {
                isNotSupported = value;
            }
        }

        public bool IsInError
        {
            get
            {
                return isInError;
            }
            set
            {
                isInError = value;
            }
        }

        public RuleConditions Conditions
        {
            get
            {
                return conditions;
            }
            set
            {
                conditions = value;
            }
        }

        public RuleExceptions Exceptions
        {
            get
            {
                return exceptions;
            }
            set
            {
                exceptions = value;
            }
        }

        public RuleActions Actions
        {
            get
            {
                return actions;
            }
            set
            {
                actions = value;
            }
        }
    }
}
