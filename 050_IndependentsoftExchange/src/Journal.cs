/*
 * Journal extends Item and builds the request XML for creating a journal entry. Its properties
 * read and write journal fields that are declared outside this class. The constructors either set
 * the item class, take MIME content, or copy the fields of an already parsed Item. ToCreateXml
 * builds a t:Item element in a fixed order: standard item elements first, then each journal field
 * as an extended property keyed by a JournalPropertyPath id. After those come user extended
 * properties, the flag, the retention and archive tags, and the retention date. Unset values
 * (null, DateTime.MinValue, zero, an empty list or false) are left out of the output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace Independentsoft.Exchange
{
    /// <summary>
    /// Provides functionality to manage a journal entry.
    /// </summary>
    public class Journal : Item
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Journal"/> class.
        /// </summary>
        public Journal()
        {
            // Items made by this constructor or by the subject constructor get this item class,
            // which ToCreateXml writes as t:ItemClass.
            ItemClass = "IPM.Activity";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Journal"/> class.
        /// </summary>
        /// <param name="subject">The message subject.</param>
        public Journal(string subject)
            : this()
        {
            // Chaining to this() sets the item class before the subject is stored, so a journal
            // with a subject still gets the item class.
            this.subject = subject;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Journal"/> class.
        /// </summary>
        /// <param name="mimeContent">Represents the Multipurpose Internet Mail Extensions (MIME) content for an item.</param>
        public Journal(MimeContent mimeContent)
        {
            // This constructor does not chain to this(), so the item class assignment above is
            // skipped. ToCreateXml writes the MIME content first.
            this.mimeContent = mimeContent;
        }
        
        /// <summary>
        /// This constructor only assigns fields, so reference fields such as the attachment,
        /// category, company and contact lists are shared with the source item. A change made
        /// through one object is seen through the other.
        /// </summary>
        internal Journal(Item item)
        {
            attachments = item.attachments;
            body = item.body;
            categories = item.categories;
            createdTime = item.createdTime;
            culture = item.culture;
            displayName = item.displayName;
            effectiveRights = item.effectiveRights;
            entryId = item.entryId;
            extendedProperties = item.extendedProperties;
            hasAttachments = item.hasAttachments;
            itemId = item.itemId;
            importance = item.importance;
            itemClass = item.itemClass;   
            journalCommonEndTime = item.journalCommonEndTime;
            journalCommonStartTime = item.journalCommonStartTime;
            journalCompanies = item.journalCompanies;
            journalContacts = item.journalContacts;
            journalDuration = item.journalDuration;
            journalEndTime = item.journalEndTime;
            journalIsPrivate = item.journalIsPrivate;
            journalStartTime = item.journalStartTime;
            journalType = item.journalType; 
            journalTypeDescription = item.journalTypeDescription;                     
            lastModifierName = item.lastModifierName;
            lastModifiedTime = item.lastModifiedTime;
            searchKey = item.searchKey;                
            bodyHtmlText = item.bodyHtmlText;
            bodyPlainText = item.bodyPlainText;
            mimeContent = item.mimeContent;
            parentId = item.parentId;
            sensitivity = item.sensitivity;
            size = item.size;
            subject = item.subject;    
            isAssociated = item.isAssociated;
            webClientEditFormQueryString = item.webClientEditFormQueryString;
            webClientReadFormQueryString = item.webClientReadFormQueryString;	
            conversationId = item.conversationId;
            storeEntryId = item.storeEntryId;
            uniqueBody = item.uniqueBody;
            comment = item.comment;
        }

        /// <summary>
        /// Gets or sets the start time of the the journal entry.
        /// </summary>
        public DateTime StartTime
        {
            get { return journalStartTime; }
            set { journalStartTime = value; }
        }

        /// <summary>
        /// Gets or sets the end time of the the journal entry.
        /// </summary>      
        public DateTime EndTime
        {
            get { return journalEndTime; }
            set { journalEndTime = value; }
        }

        /// <summary>
        /// Gets or sets the type of journal entry.
        /// </summary>      
        public string Type
        {
            get { return journalType; }
            set { journalType = value; }
        }

        /// <summary>
        /// Gets or sets the description of the journal entry.
        /// </summary>      
        public string TypeDescription
        {
            get { return journalTypeDescription; }
            set { journalTypeDescription = value; }
        }

        /// <summary>
        /// Gets or sets the duration of the journal entry.
        /// </summary>
        public int Duration
        {
            // ToCreateXml sends the duration only when it is greater than zero, so 0 or a negative
            // value is never sent.
            get { return journalDuration; }
            set { journalDuration = value; }
        }

        /// <summary>
        /// Get companies associated with the journal entry.
        /// </summary>
        public IList<string> Companies
        {
            // There is no setter, so companies are added to the returned list. ToCreateXml writes
            // them only when the list holds at least one entry.
            get { return journalCompanies; }
        }

        /// <summary>
        /// Gets contacts associated with the journal entry.
        /// </summary>
        public IList<string> Contacts
        {
            get { return journalContacts; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether a journal entry is private.
        /// </summary>
        public bool IsPrivate
        {
            // Only true is written by ToCreateXml, so setting false sends nothing.
            get { return journalIsPrivate; }
            set { journalIsPrivate = value; }
        }

        /// <summary>
        /// Gets or sets the common start time of the journal entry.
        /// </summary>
        public DateTime CommonStartTime
        {
            get { return journalCommonStartTime; }
            set { journalCommonStartTime = value; }
        }

        /// <summary>
        /// Gets or sets the common end time of the journal entry.
        /// </summary>
        public DateTime CommonEndTime
        {
            get { return journalCommonEndTime; }
            set { journalCommonEndTime = value; }
        }


        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Falls back to the base ToString when no subject is set.
            return subject != null ? subject : base.ToString();
        }

        internal override string ToCreateXml()
        {
            string xml = "<t:Item>";

            // MIME content, when present, comes first inside t:Item, before every other element.
            if (mimeContent != null)
            {
                xml = xml + mimeContent.ToXml();
            }
            
            if (itemClass != null)
            {
                xml = xml + "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            if (subject != null)
            {
                xml = xml + "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
            }

            // Sensitivity.None means not set, so no element is written for it.
            if (sensitivity != Sensitivity.None)
            {
                xml = xml + "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (body != null)
            {
                xml = xml + body.ToXml();
            }

            // Null category entries are skipped. A list like ["Work", null] produces one t:String,
            // and a list holding only nulls still produces an empty t:Categories element.
            if (categories.Count > 0)
            {
                xml = xml + "<t:Categories>";

                for (int i = 0; i < categories.Count; i++)
                {
                    if (categories[i] != null)
                    {
                        xml = xml + "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }

                xml = xml + "</t:Categories>";
            }

            if (importance != Importance.None)
            {
                xml = xml + "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            // The display name and the comment are sent as MAPI extended properties
            // (PR_DISPLAY_NAME, PR_COMMENT) rather than as typed item elements.
            if (displayName != null)
            {
                ExtendedProperty commentProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                xml = xml + commentProperty.ToString();
            }

            if (comment != null)
            {
                ExtendedProperty commentProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                xml = xml + commentProperty.ToString();
            }

            // DateTime.MinValue marks an unset time, so any later value is written. The same rule
            // applies to the end and common times below.
            if (journalStartTime.CompareTo(DateTime.MinValue) > 0)
            {
                ExtendedProperty startTimeProperty = new ExtendedProperty(JournalPropertyPath.StartTime, journalStartTime);
                xml = xml + startTimeProperty.ToString();
            }

            if (journalEndTime.CompareTo(DateTime.MinValue) > 0)
            {
                ExtendedProperty endTimeProperty = new ExtendedProperty(JournalPropertyPath.EndTime, journalEndTime);
                xml = xml + endTimeProperty.ToString();
            }

            if (journalType != null)
            {
                // The type and its description are escaped here before they are wrapped in an
                // ExtendedProperty.
                ExtendedProperty typeProperty = new ExtendedProperty(JournalPropertyPath.Type, Util.EncodeEscapeCharacters(journalType));
                xml = xml + typeProperty.ToString();
            }

            if (journalTypeDescription != null)
            {
                ExtendedProperty typeDescriptionProperty = new ExtendedProperty(JournalPropertyPath.TypeDescription, Util.EncodeEscapeCharacters(journalTypeDescription));
                xml = xml + typeDescriptionProperty.ToString();
            }

            if (journalDuration > 0)
            {
                ExtendedProperty durationProperty = new ExtendedProperty(JournalPropertyPath.Duration, journalDuration);
                xml = xml + durationProperty.ToString();
            }

            // The company list must not be null. All entries go into one multi-valued extended
            // property rather than one property per entry.
            if (journalCompanies.Count > 0)
            {
                ExtendedProperty companiesProperty = new ExtendedProperty(JournalPropertyPath.Companies, journalCompanies);
                xml = xml + companiesProperty.ToString();
            }

            if (journalContacts.Count > 0)
            {
                ExtendedProperty  contactsProperty = new ExtendedProperty(JournalPropertyPath.Contacts, journalContacts);
                xml = xml + contactsProperty.ToString();
            }

            if (journalIsPrivate)
            {
                // The flag is passed as the string "true" instead of a bool.
                ExtendedProperty isPrivateProperty = new ExtendedProperty(JournalPropertyPath.IsPrivate, "true");
                xml = xml + isPrivateProperty.ToString();
            }


            if (journalCommonStartTime.CompareTo(DateTime.MinValue) > 0)
            {
                ExtendedProperty commonStartTimeProperty = new ExtendedProperty(JournalPropertyPath.CommonStartTime, journalCommonStartTime);
                xml = xml + commonStartTimeProperty.ToString();
            }

            if (journalCommonEndTime.CompareTo(DateTime.MinValue) > 0)
            {
                ExtendedProperty commonEndTimeProperty = new ExtendedProperty(JournalPropertyPath.CommonEndTime, journalCommonEndTime);
                xml = xml + commonEndTimeProperty.ToString();
            }

            // User extended properties follow the built-in journal properties and are written in
            // list order.
            for (int i = 0; i < extendedProperties.Count; i++)
            {
                xml = xml + extendedProperties[i].ToString();
            }

            if (flag != null)
            {
                xml = xml + flag.ToXml();
            }

            if (retentionTag != null)
            {
                xml = xml + retentionTag.ToXml("PolicyTag");
            }

            if (archiveTag != null)
            {
                xml = xml + archiveTag.ToXml("ArchiveTag");
            }

            if (retentionDate.CompareTo(DateTime.MinValue) > 0)
            {
                // The retention date is converted to UTC and formatted with milliseconds and a Z
                // suffix using the invariant culture. For example, 10:00 local time at UTC+2
                // becomes 08:00:00.000Z.
                xml = xml + "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

            xml = xml + "</t:Item>";

            return xml;
        }
    }
}
