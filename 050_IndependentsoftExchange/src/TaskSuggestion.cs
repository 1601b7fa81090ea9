namespace Independentsoft.Exchange
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Represents a task that was suggested from the conversation items in a user mailbox.
    /// </summary>
    public class TaskSuggestion
    {
        private string task;

        /// <summary>
        /// Stays Other when the response has no Position element or it is empty.
        /// </summary>
        private Position position = Position.Other;

        /// <summary>
        /// Never null; it is empty when no Assignees element was read.
        /// </summary>
        private IList<EmailUser> assignees = new List<EmailUser>();

        public TaskSuggestion()
        {
        }

        internal TaskSuggestion(XmlTextReader reader)
        {
            // Expects the reader on the TaskSuggestion start element.
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Position" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        this.position = EnumUtil.ParsePosition(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TaskString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.task = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Assignees" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Starts on the Assignees start element and appends each EmailUser in document
                    // order until Assignees closes.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "EmailUser" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            EmailUser emailUser = new EmailUser(reader);
                            this.assignees.Add(emailUser);
                        }

                        // The IsEmptyElement test stops at a self-closing <Assignees/>; without it
                        // the loop would read past it, into the following elements.
                        if (reader.LocalName == "Assignees" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Runs after the dispatch, so the closing Assignees tag left by the inner loop is
                // not taken for the end of TaskSuggestion.
                if (reader.LocalName == "TaskSuggestion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

        public override string ToString()
        {
            if (this.task != null)
            {
                // Falls back to the base text when no TaskString was read.
                return this.task;
            }
            else
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Represents the position of the suggested person in relation to the person on whose behalf the suggestions were requested. This property is read-only.
        /// </summary>
        /// <value>The position of the suggested person.</value>
        public Position Position
        {
            get
            {
                return this.position;
            }
        }

        /// <summary>
        /// Represents the string of tasks that were extracted from the conversation items in a user mailbox. This property is read-only.
        /// </summary>
        /// <value>THe string of tasks.</value>
        public string Task
        {
            get
            {
                return this.task;
            }
        }

        /// <summary>
        /// Represents the user identity who has been deduced as the assignee for the TaskString and who has been successfully resolved. This property is read-only.
        /// </summary>
        /// <value>The identity of the assignee.</value>
        public IList<EmailUser> Assignees
        {
            get
            {
                // Returns the live list, so callers can add or remove assignees even though there
                // is no setter.
                return this.assignees;
            }
        }       
    }
}
