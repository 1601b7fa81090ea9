/*
 * Builds a read-only view of one Reminder element from an Exchange Web Services XML response. The
 * internal constructor hands an XmlTextReader to Parse, which walks forward node by node. Parse
 * copies each recognised child element in the types namespace into a private field, and stops at
 * the end of the Reminder element. The public properties only return those fields, and nothing
 * here writes XML back, so a Reminder built with the public constructor keeps every field at its
 * default.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Specifies a reminder.
    /// </summary>
    public class Reminder
    {
	    private string                   subject;
	    private string                   location;
	    /// <summary>
	    /// The three DateTime fields stay at default(DateTime), which is DateTime.MinValue, when
	    /// their elements are absent from the response.
	    /// </summary>
	    private DateTime                 time;
	    private DateTime                 startTime;
	    private DateTime                 endTime ;
	    private ItemId                   itemId;
	    private ItemId                   recurringMasterItemId;
        /// <summary>
        /// Stays None when ReminderGroup is missing or has empty text, since Parse converts only
        /// non-empty strings.
        /// </summary>
        private ReminderGroup            group = ReminderGroup.None;
        private string                   uid;

        /// <summary>
        /// Initializes Reminder class.
        /// </summary>
        public Reminder()
        {
        }

        /// <summary>
        /// The reader is left on the closing Reminder tag, or on the Reminder element itself if
        /// that element is empty, so the caller continues from there.
        /// </summary>
        internal Reminder(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Each pass looks at the current node and then advances one node. ReadString leaves
            // the reader on the child's end tag, so that tag is consumed by the Read at the
            // bottom.
            while ( true )
            {
                if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Location" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    location = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
					// Unlike ReminderGroup, the date texts go to Util.ParseDateTime without an
					// empty-string check.
					string timeString = reader.ReadString();
                    time = Util.ParseDateTime(timeString);
                }
                else if (reader.IsStartElement() && reader.LocalName == "StartDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
					string startDateString = reader.ReadString();
                    startTime = Util.ParseDateTime(startDateString);
                }
                else if (reader.IsStartElement() && reader.LocalName == "EndDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
					string endDateString = reader.ReadString();
                    endTime = Util.ParseDateTime(endDateString);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Both ItemId and RecurringMasterItemId are read into the plain ItemId type.
                    // The element name is passed so that one type can handle both elements.
                    itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "RecurringMasterItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    recurringMasterItemId = new ItemId(reader, "RecurringMasterItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderGroup" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string reminderGroupString = reader.ReadString();
                    if (reminderGroupString != null && reminderGroupString.Length > 0)
                    {
                        group = EnumUtil.ParseReminderGroup(reminderGroupString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "UID" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    uid = reader.ReadString();
                }

                // On the first pass this also matches the Reminder start tag. A non-empty start
                // tag falls through to Read, while an empty one ends parsing at once because it
                // has no children.
                if (reader.LocalName == "Reminder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						// Leaves the reader on the closing Reminder tag rather than reading past
						// it.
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
        /// Gets a subject.
        /// </summary>
        public string Subject
        {
            get{ return subject;}
        }

        /// <summary>
        /// Gets a location.
        /// </summary>
        public string Location
        {
            get{ return location;}
        }

        /// <summary>
        /// Gets a time.
        /// </summary>
        public DateTime Time
        {
            get{ return time;}
        }

        /// <summary>
        /// Gets a start time.
        /// </summary>
        public DateTime StartTime
        {
            get{ return startTime;}
        }

        /// <summary>
        /// Gets a end time.
        /// </summary>
        public DateTime EndTime
        {
            get{ return endTime;}
        }

        /// <summary>
        /// Gets an item id.
        /// </summary>
        public ItemId ItemId
        {
            get{ return itemId;}
        }

        /// <summary>
        /// Gets a recurring Master item id.
        /// </summary>
        public ItemId RecurringMasterItemId
        {
            get{ return recurringMasterItemId;}
        }

        /// <summary>
        /// Gets a group.
        /// </summary>
        public ReminderGroup Group
        {
            get{ return group;}
        }

        /// <summary>
        /// Gets a UID related to a meeting request that requires a response.
        /// </summary>
        public string Uid
        {
            get{ return uid;}
        }
    }
}
