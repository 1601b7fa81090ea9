/*
 * Converts one server item into an Independentsoft.Msg.Message in a single method,
 * GetMessageFileImplementation. It builds one item shape with a fixed list of MAPI tags, named
 * properties and typed item paths, plus the caller's extra paths, and fetches the item once with
 * GetItem. It then copies each returned value onto the message, parsing the string forms into
 * dates, numbers, booleans, byte arrays or enum members. The caller's paths become Msg extended
 * properties, recipients come from a second GetMessage or GetAppointment call, and attachments
 * come from one GetAttachments call. All state lives in locals and the returned message.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Microsoft.Win32;
using Independentsoft.Msg;

namespace Independentsoft.Exchange
{
    public partial class Service
    {
		    /// <summary>
		    /// Returns a Msg message filled from the item named by itemId. customPropertyPaths must
		    /// be a non-null list, because its Count is read before any request is sent; an empty
		    /// list simply adds nothing. A property the server does not return is skipped, and the
		    /// matching message field keeps whatever default the Msg library gives it. Parse
		    /// failures (bad base64, non-numeric integers, non-boolean text) are not caught here.
		    /// They reach the caller after the GetItem request has already been made.
		    /// </summary>
		    private Independentsoft.Msg.Message GetMessageFileImplementation(ItemId itemId, IList<ExtendedPropertyPath> customPropertyPaths)
        {
            // Each named property is identified by a numeric id, a standard property set and a
            // MAPI type, and the ids are used exactly as written. The declared type decides how
            // the returned string is read further down. SystemTime values go through
            // Util.ParseDateTime, Integer through long.Parse, Boolean through Boolean.Parse,
            // Binary through Convert.FromBase64String and Double through double.Parse. Changing a
            // type here without changing its reader below leaves the two out of step.
            PropertyId outlookVersionProperty = new PropertyId(0x8554, StandardPropertySet.Common, MapiPropertyType.String);
            PropertyId outlookInternalVersionProperty = new PropertyId(0x8552, StandardPropertySet.Common, MapiPropertyType.Integer);
            // commonStartProperty, commonEndProperty and reminderTimeProperty are SystemTime
            // values in the Common set. Each is read later only when both the property and its
            // Value are non-null, so a returned property with a null Value leaves the message
            // field untouched.
            PropertyId commonStartProperty = new PropertyId(0x8516, StandardPropertySet.Common, MapiPropertyType.SystemTime);
            PropertyId commonEndProperty = new PropertyId(0x8517, StandardPropertySet.Common, MapiPropertyType.SystemTime);
            PropertyId startDateForTaskProperty = new PropertyId(0x8560, StandardPropertySet.Common, MapiPropertyType.SystemTime);
            // isRecurringProperty is read later with Boolean.Parse and no Value guard. Whatever
            // text the server returns for it must therefore be a boolean literal such as "true" or
            // "False".
            PropertyId isRecurringProperty = new PropertyId(0x8223, StandardPropertySet.Appointment, MapiPropertyType.Boolean);
            PropertyId reminderTimeProperty = new PropertyId(0x8502, StandardPropertySet.Common, MapiPropertyType.SystemTime);
            PropertyId minutesBeforeStartProperty = new PropertyId(0x8501, StandardPropertySet.Common, MapiPropertyType.Integer);
            // companiesProperty is a StringArray. Its content is read from the Values collection
            // rather than Value, and each entry is copied into message.Companies one by one.
            PropertyId companiesProperty = new PropertyId(0x8539, StandardPropertySet.Common, MapiPropertyType.StringArray);
            // categoriesProperty is a typed item path, not an extended property. Its result is
            // read from item.Categories rather than through the item.ExtendedProperties indexer
            // used for everything else.
            UnindexedPropertyPath categoriesProperty = new UnindexedPropertyPath("item:Categories");
            PropertyId billingInformationProperty = new PropertyId(0x8535, StandardPropertySet.Common, MapiPropertyType.String);
            PropertyId mileageProperty = new PropertyId(0x8534, StandardPropertySet.Common, MapiPropertyType.String);
            PropertyId reminderSoundFileProperty = new PropertyId(0x851F, StandardPropertySet.Common, MapiPropertyType.String);
            PropertyId isPrivateProperty = new PropertyId(0x8506, StandardPropertySet.Common, MapiPropertyType.Boolean);
            PropertyId isReminderSetProperty = new PropertyId(0x8503, StandardPropertySet.Common, MapiPropertyType.Boolean);
            PropertyId reminderOverrideDefaultProperty = new PropertyId(0x851C, StandardPropertySet.Common, MapiPropertyType.Boolean);
            PropertyId reminderPlaySoundProperty = new PropertyId(0x851E, StandardPropertySet.Common, MapiPropertyType.Boolean);
            // The appointment start and end times are separate properties from commonStartProperty
            // and commonEndProperty. Each pair fills its own message fields
            // (AppointmentStartTime/AppointmentEndTime and CommonStartTime/CommonEndTime), and
            // nothing here copies one pair into the other.
            PropertyId appointmentStartTimeProperty = new PropertyId(0x820D, StandardPropertySet.Appointment, MapiPropertyType.SystemTime);
            PropertyId appointmentEndTimeProperty = new PropertyId(0x820E, StandardPropertySet.Appointment, MapiPropertyType.SystemTime);
            PropertyId isAllDayEventProperty = new PropertyId(0x8215, StandardPropertySet.Appointment, MapiPropertyType.Boolean);
            PropertyId locationProperty = new PropertyId(0x8208, StandardPropertySet.Appointment, MapiPropertyType.String);
            // busyStatusProperty, meetingStatusProperty, responseStatusProperty and
            // recurrenceTypeProperty are declared as Integer, but their returned strings are never
            // parsed. They are compared against fixed decimal literals below, and any value
            // outside those literals leaves the message field unset.
            PropertyId busyStatusProperty = new PropertyId(0x8205, StandardPropertySet.Appointment, MapiPropertyType.Integer);
            PropertyId meetingStatusProperty = new PropertyId(0x8217, StandardPropertySet.Appointment, MapiPropertyType.Integer);
            PropertyId responseStatusProperty = new PropertyId(0x8218, StandardPropertySet.Appointment, MapiPropertyType.Integer);
            PropertyId recurrenceTypeProperty = new PropertyId(0x8231, StandardPropertySet.Appointment, MapiPropertyType.Integer);
            // Unlike PropertyId, CustomPropertyId takes its property set as a GUID string rather
            // than a StandardPropertySet member. appointmentMessageClassProperty and guidProperty
            // pass the same set string, so they differ only by id and type.
            CustomPropertyId appointmentMessageClassProperty = new CustomPropertyId(0x0024, "6ed8da90-450b-101b-98da-00aa003f1305", MapiPropertyType.String);
            PropertyId timeZoneProperty = new PropertyId(0x8234, StandardPropertySet.Appointment, MapiPropertyType.String);
            PropertyId recurrencePatternDescription = new PropertyId(0x8232, StandardPropertySet.Appointment, MapiPropertyType.String);
            // guidProperty is Binary. Its value comes back as base64 text and is decoded to bytes
            // for message.Guid, but only when the text is non-empty.
            CustomPropertyId guidProperty = new CustomPropertyId(0x0003, "6ed8da90-450b-101b-98da-00aa003f1305", MapiPropertyType.Binary);
            PropertyId labelProperty = new PropertyId(0x8214, StandardPropertySet.Appointment, MapiPropertyType.Integer);
            PropertyId durationProperty = new PropertyId(0x8213, StandardPropertySet.Appointment, MapiPropertyType.Integer);
            // The task properties use the Task set. Dates go through Util.ParseDateTime, owner and
            // delegator are plain strings, work amounts use long.Parse, and status, ownership and
            // delegation state are matched against string literals.
            PropertyId taskStartDateProperty = new PropertyId(0x8104, StandardPropertySet.Task, MapiPropertyType.SystemTime);
            PropertyId taskDueDateProperty = new PropertyId(0x8105, StandardPropertySet.Task, MapiPropertyType.SystemTime);
            PropertyId ownerProperty = new PropertyId(0x811F, StandardPropertySet.Task, MapiPropertyType.String);
            PropertyId delegatorProperty = new PropertyId(0x8121, StandardPropertySet.Task, MapiPropertyType.String);
            // percentCompleteProperty is a Double. Below, it is parsed with the invariant culture
            // and multiplied by 100 before it reaches message.PercentComplete.
            PropertyId percentCompleteProperty = new PropertyId(0x8102, StandardPropertySet.Task, MapiPropertyType.Double);
            PropertyId actualWorkProperty = new PropertyId(0x8110, StandardPropertySet.Task, MapiPropertyType.Integer);
            PropertyId totalWorkProperty = new PropertyId(0x8111, StandardPropertySet.Task, MapiPropertyType.Integer);
            PropertyId isTeamTaskProperty = new PropertyId(0x8103, StandardPropertySet.Task, MapiPropertyType.Boolean);
            PropertyId isCompleteProperty = new PropertyId(0x811C, StandardPropertySet.Task, MapiPropertyType.Boolean);
            PropertyId dateCompletedProperty = new PropertyId(0x810F, StandardPropertySet.Task, MapiPropertyType.SystemTime);
            PropertyId taskStatusProperty = new PropertyId(0x8101, StandardPropertySet.Task, MapiPropertyType.Integer);
            PropertyId taskOwnershipProperty = new PropertyId(0x8129, StandardPropertySet.Task, MapiPropertyType.Integer);
            PropertyId delegationStateProperty = new PropertyId(0x812A, StandardPropertySet.Task, MapiPropertyType.Integer);
            // The five note properties share one set GUID string, and the five journal properties
            // share another. Width, height, left, top and journal duration are Integer and parsed
            // with long.Parse. Note colour is matched against the literals "0" to "4", and the
            // journal type strings are copied unchanged.
            CustomPropertyId noteWidthProperty = new CustomPropertyId(0x8B02, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);
            CustomPropertyId noteHeightProperty = new CustomPropertyId(0x8B03, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);
            CustomPropertyId noteLeftProperty = new CustomPropertyId(0x8B04, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);
            CustomPropertyId noteTopProperty = new CustomPropertyId(0x8B05, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);
            CustomPropertyId noteColorProperty = new CustomPropertyId(0x8B00, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);
            CustomPropertyId journalStartTimeProperty = new CustomPropertyId(0x8706, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.SystemTime);
            CustomPropertyId journalEndTimeProperty = new CustomPropertyId(0x8708, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.SystemTime);
            CustomPropertyId journalTypeProperty = new CustomPropertyId(0x8700, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.String);
            CustomPropertyId journalTypeDescriptionProperty = new CustomPropertyId(0x8712, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.String);
            CustomPropertyId journalDurationProperty = new CustomPropertyId(0x8707, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.Integer);
            // Contact properties in the Address set. selectedMailingAddressProperty is matched
            // against "1", "2" and "3", contactHasPictureProperty is parsed with Boolean.Parse,
            // and the rest are strings apart from the three binary entry ids.
            PropertyId selectedMailingAddressProperty = new PropertyId(0x8022, StandardPropertySet.Address, MapiPropertyType.Integer);
            PropertyId contactHasPictureProperty = new PropertyId(0x8015, StandardPropertySet.Address, MapiPropertyType.Boolean);
            PropertyId fileAsProperty = new PropertyId(0x8005, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId instantMessengerAddressProperty = new PropertyId(0x8062, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId internetFreeBusyAddressProperty = new PropertyId(0x80D8, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId businessAddressProperty = new PropertyId(0x801B, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId homeAddressProperty = new PropertyId(0x801A, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId otherAddressProperty = new PropertyId(0x801C, StandardPropertySet.Address, MapiPropertyType.String);
            // Each of the three e-mail slots uses five properties: address, display name,
            // display-as, type and entry id. Between slots, every id grows by 0x10; for example,
            // the addresses use 0x8083, 0x8093 and 0x80A3. A fourth slot following this pattern
            // would need all five declarations plus their additions to propertyPaths and their
            // readers below.
            PropertyId email1AddressProperty = new PropertyId(0x8083, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email2AddressProperty = new PropertyId(0x8093, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email3AddressProperty = new PropertyId(0x80A3, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email1DisplayNameProperty = new PropertyId(0x8084, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email2DisplayNameProperty = new PropertyId(0x8094, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email3DisplayNameProperty = new PropertyId(0x80A4, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email1DisplayAsProperty = new PropertyId(0x8080, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email2DisplayAsProperty = new PropertyId(0x8090, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email3DisplayAsProperty = new PropertyId(0x80A0, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email1TypeProperty = new PropertyId(0x8082, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email2TypeProperty = new PropertyId(0x8092, StandardPropertySet.Address, MapiPropertyType.String);
            PropertyId email3TypeProperty = new PropertyId(0x80A2, StandardPropertySet.Address, MapiPropertyType.String);
            // The e-mail entry ids are Binary. Each arrives as base64 text and is decoded only
            // when non-empty, as with the standard binary tags.
            PropertyId email1EntryIdProperty = new PropertyId(0x8085, StandardPropertySet.Address, MapiPropertyType.Binary);
            PropertyId email2EntryIdProperty = new PropertyId(0x8095, StandardPropertySet.Address, MapiPropertyType.Binary);
            PropertyId email3EntryIdProperty = new PropertyId(0x80A5, StandardPropertySet.Address, MapiPropertyType.Binary);

            // propertyPaths collects everything the single GetItem call asks for. Each value is
            // read back below by indexing item.ExtendedProperties with the same path object.
            // Adding a new message field therefore means adding its path here and adding a reader
            // further down.
            IList<PropertyPath> propertyPaths = new List<PropertyPath>();

            // The standard MAPI tags requested first cover the envelope: message class, the
            // subject variants, the display lists, the plain, RTF and HTML bodies, identifying
            // keys and the timestamps.
            propertyPaths.Add(MapiPropertyTag.PR_MESSAGE_CLASS);
            propertyPaths.Add(MapiPropertyTag.PR_SUBJECT);
            propertyPaths.Add(MapiPropertyTag.PR_SUBJECT_PREFIX);
            propertyPaths.Add(MapiPropertyTag.PR_CONVERSATION_TOPIC);
            propertyPaths.Add(MapiPropertyTag.PR_DISPLAY_BCC);
            propertyPaths.Add(MapiPropertyTag.PR_DISPLAY_CC);
            propertyPaths.Add(MapiPropertyTag.PR_DISPLAY_TO);
            propertyPaths.Add(MapiPropertyTag.PR_REPLY_RECIPIENT_NAMES);
            propertyPaths.Add(MapiPropertyTag.PR_NORMALIZED_SUBJECT);
            propertyPaths.Add(MapiPropertyTag.PR_BODY);
            propertyPaths.Add(MapiPropertyTag.PR_RTF_COMPRESSED);
            // PR_SEARCH_KEY and PR_ENTRYID are read as base64 text and decoded to byte arrays. An
            // empty string is skipped rather than decoded to a zero-length array.
            propertyPaths.Add(MapiPropertyTag.PR_SEARCH_KEY);
            propertyPaths.Add(MapiPropertyTag.PR_ENTRYID);
            // These four time tags are parsed with Util.ParseDateTime, and only when their Value
            // is non-null.
            propertyPaths.Add(MapiPropertyTag.PR_CREATION_TIME);
            propertyPaths.Add(MapiPropertyTag.PR_LAST_MODIFICATION_TIME);
            propertyPaths.Add(MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME);
            propertyPaths.Add(MapiPropertyTag.PR_CLIENT_SUBMIT_TIME);
			      propertyPaths.Add(MapiPropertyTag.PR_CREATOR_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_LAST_MODIFIER_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_INTERNET_MESSAGE_ID);
            propertyPaths.Add(MapiPropertyTag.PR_CONVERSATION_INDEX);
            // The PR_ATTR_* tags, PR_RTF_IN_SYNC and the two report-request tags are read with
            // Boolean.Parse. Their returned text must be "true" or "false" in some letter case.
            propertyPaths.Add(MapiPropertyTag.PR_ATTR_HIDDEN);
            propertyPaths.Add(MapiPropertyTag.PR_ATTR_READONLY);
            propertyPaths.Add(MapiPropertyTag.PR_ATTR_SYSTEM);
            propertyPaths.Add(MapiPropertyTag.PR_HASATTACH);
            propertyPaths.Add(MapiPropertyTag.PR_RTF_IN_SYNC);
            propertyPaths.Add(MapiPropertyTag.PR_READ_RECEIPT_REQUESTED);
            propertyPaths.Add(MapiPropertyTag.PR_ORIGINATOR_DELIVERY_REPORT_REQUESTED);
            // PR_HTML is requested as binary, so the HTML body arrives as base64 and ends up in
            // message.BodyHtml as raw bytes. PR_BODY, by contrast, is copied as a string.
            propertyPaths.Add(MapiPropertyTag.PR_HTML);
            propertyPaths.Add(MapiPropertyTag.PR_SENSITIVITY);
            propertyPaths.Add(MapiPropertyTag.PR_IMPORTANCE);
            propertyPaths.Add(MapiPropertyTag.PR_PRIORITY);
            propertyPaths.Add(MapiPropertyTag.PR_FLAG_ICON);
            propertyPaths.Add(MapiPropertyTag.PR_FLAG_STATUS);
            // The received-representing, received-by, sender and sent-representing groups each
            // request the same five tags: address type, e-mail address, entry id, name and search
            // key. The entry id and search key of each group are base64-decoded and the other
            // three are copied as strings.
            propertyPaths.Add(MapiPropertyTag.PR_RCVD_REPRESENTING_ADDRTYPE);
            propertyPaths.Add(MapiPropertyTag.PR_RCVD_REPRESENTING_EMAIL_ADDRESS);
            propertyPaths.Add(MapiPropertyTag.PR_RCVD_REPRESENTING_ENTRYID);
            propertyPaths.Add(MapiPropertyTag.PR_RCVD_REPRESENTING_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_RCVD_REPRESENTING_SEARCH_KEY);
            propertyPaths.Add(MapiPropertyTag.PR_RECEIVED_BY_ADDRTYPE);
            propertyPaths.Add(MapiPropertyTag.PR_RECEIVED_BY_EMAIL_ADDRESS);
            propertyPaths.Add(MapiPropertyTag.PR_RECEIVED_BY_ENTRYID);
            propertyPaths.Add(MapiPropertyTag.PR_RECEIVED_BY_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_RECEIVED_BY_SEARCH_KEY);
            propertyPaths.Add(MapiPropertyTag.PR_SENDER_ADDRTYPE);
            propertyPaths.Add(MapiPropertyTag.PR_SENDER_EMAIL_ADDRESS);
            propertyPaths.Add(MapiPropertyTag.PR_SENDER_ENTRYID);
            propertyPaths.Add(MapiPropertyTag.PR_SENDER_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_SENDER_SEARCH_KEY);
            propertyPaths.Add(MapiPropertyTag.PR_SENT_REPRESENTING_ADDRTYPE);
            propertyPaths.Add(MapiPropertyTag.PR_SENT_REPRESENTING_EMAIL_ADDRESS);
            propertyPaths.Add(MapiPropertyTag.PR_SENT_REPRESENTING_ENTRYID);
            propertyPaths.Add(MapiPropertyTag.PR_SENT_REPRESENTING_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_SENT_REPRESENTING_SEARCH_KEY);
            propertyPaths.Add(MapiPropertyTag.PR_TRANSPORT_MESSAGE_HEADERS);
            propertyPaths.Add(MapiPropertyTag.PR_LAST_VERB_EXECUTED);
            propertyPaths.Add(MapiPropertyTag.PR_LAST_VERB_EXECUTION_TIME);
            propertyPaths.Add(MapiPropertyTag.PR_MESSAGE_FLAGS);
            // Both code-page tags are parsed with long.Parse. A returned value such as "1252"
            // becomes 1252.
            propertyPaths.Add(MapiPropertyTag.PR_MESSAGE_CODEPAGE);
            propertyPaths.Add(MapiPropertyTag.PR_INTERNET_CPID);
            // The named properties declared above come after the standard tags. The readers below
            // look values up by path, not by position, so the order of additions does not affect
            // the result.
            propertyPaths.Add(outlookVersionProperty);
            propertyPaths.Add(outlookInternalVersionProperty);
            propertyPaths.Add(commonStartProperty);
            propertyPaths.Add(commonEndProperty);
            propertyPaths.Add(startDateForTaskProperty);
            propertyPaths.Add(isRecurringProperty);
            propertyPaths.Add(reminderTimeProperty);
            propertyPaths.Add(minutesBeforeStartProperty);
            propertyPaths.Add(companiesProperty);
            propertyPaths.Add(categoriesProperty);
            propertyPaths.Add(billingInformationProperty);
            propertyPaths.Add(mileageProperty);
            propertyPaths.Add(reminderSoundFileProperty);
            propertyPaths.Add(isPrivateProperty);
            propertyPaths.Add(isReminderSetProperty);
            propertyPaths.Add(reminderOverrideDefaultProperty);
            propertyPaths.Add(reminderPlaySoundProperty);
            propertyPaths.Add(appointmentStartTimeProperty);
            propertyPaths.Add(appointmentEndTimeProperty);
            propertyPaths.Add(isAllDayEventProperty);
            propertyPaths.Add(locationProperty);
            propertyPaths.Add(busyStatusProperty);
            propertyPaths.Add(meetingStatusProperty);
            propertyPaths.Add(responseStatusProperty);
            propertyPaths.Add(recurrenceTypeProperty);
            propertyPaths.Add(appointmentMessageClassProperty);
            propertyPaths.Add(timeZoneProperty);
            propertyPaths.Add(recurrencePatternDescription);
            propertyPaths.Add(guidProperty);
            propertyPaths.Add(labelProperty);
            propertyPaths.Add(durationProperty);
            propertyPaths.Add(taskStartDateProperty);
            propertyPaths.Add(taskDueDateProperty);
            propertyPaths.Add(ownerProperty);
            propertyPaths.Add(delegatorProperty);
            propertyPaths.Add(percentCompleteProperty);
            propertyPaths.Add(actualWorkProperty);
            propertyPaths.Add(totalWorkProperty);
            propertyPaths.Add(isTeamTaskProperty);
            propertyPaths.Add(isCompleteProperty);
            propertyPaths.Add(dateCompletedProperty);
            propertyPaths.Add(taskStatusProperty);
            propertyPaths.Add(taskOwnershipProperty);
            propertyPaths.Add(delegationStateProperty);
            propertyPaths.Add(noteWidthProperty);
            propertyPaths.Add(noteHeightProperty);
            propertyPaths.Add(noteLeftProperty);
            propertyPaths.Add(noteTopProperty);
            propertyPaths.Add(noteColorProperty);
            propertyPaths.Add(journalStartTimeProperty);
            propertyPaths.Add(journalEndTimeProperty);
            propertyPaths.Add(journalTypeProperty);
            propertyPaths.Add(journalTypeDescriptionProperty);
            propertyPaths.Add(journalDurationProperty);
            // Contact tags. PR_BIRTHDAY and PR_WEDDING_ANNIVERSARY are parsed as dates,
            // PR_CHILDRENS_NAMES is multi-valued and read from Values, and every other tag in this
            // run is copied as a string.
            propertyPaths.Add(MapiPropertyTag.PR_BIRTHDAY);
            propertyPaths.Add(MapiPropertyTag.PR_CHILDRENS_NAMES);
            propertyPaths.Add(MapiPropertyTag.PR_ASSISTANT);
            propertyPaths.Add(MapiPropertyTag.PR_ASSISTANT_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS2_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_FAX_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_HOME_PAGE);
            propertyPaths.Add(MapiPropertyTag.PR_CALLBACK_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_CAR_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_CELLULAR_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_COMPANY_MAIN_PHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_COMPUTER_NETWORK_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_CUSTOMER_ID);
            propertyPaths.Add(MapiPropertyTag.PR_DEPARTMENT_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_DISPLAY_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_DISPLAY_NAME_PREFIX);
            propertyPaths.Add(MapiPropertyTag.PR_FTP_SITE);
            propertyPaths.Add(MapiPropertyTag.PR_GENERATION);
            propertyPaths.Add(MapiPropertyTag.PR_GIVEN_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_GOVERNMENT_ID_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_HOBBIES);
            propertyPaths.Add(MapiPropertyTag.PR_HOME2_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_ADDRESS_CITY);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_ADDRESS_COUNTRY);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_ADDRESS_POSTAL_CODE);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_ADDRESS_POST_OFFICE_BOX);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_ADDRESS_STATE_OR_PROVINCE);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_ADDRESS_STREET);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_FAX_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_HOME_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_INITIALS);
            propertyPaths.Add(MapiPropertyTag.PR_ISDN_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_MANAGER_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_MIDDLE_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_NICKNAME);
            propertyPaths.Add(MapiPropertyTag.PR_OFFICE_LOCATION);
            propertyPaths.Add(MapiPropertyTag.PR_OTHER_ADDRESS_CITY);
            propertyPaths.Add(MapiPropertyTag.PR_OTHER_ADDRESS_COUNTRY);
            propertyPaths.Add(MapiPropertyTag.PR_OTHER_ADDRESS_POSTAL_CODE);
            propertyPaths.Add(MapiPropertyTag.PR_OTHER_ADDRESS_STATE_OR_PROVINCE);
            propertyPaths.Add(MapiPropertyTag.PR_OTHER_ADDRESS_STREET);
            propertyPaths.Add(MapiPropertyTag.PR_OTHER_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_PAGER_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_POSTAL_ADDRESS);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_ADDRESS_COUNTRY);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_ADDRESS_CITY);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_ADDRESS_POSTAL_CODE);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_ADDRESS_POST_OFFICE_BOX);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_ADDRESS_STATE_OR_PROVINCE);
            propertyPaths.Add(MapiPropertyTag.PR_BUSINESS_ADDRESS_STREET);
            propertyPaths.Add(MapiPropertyTag.PR_PRIMARY_FAX_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_PRIMARY_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_PROFESSION);
            propertyPaths.Add(MapiPropertyTag.PR_RADIO_TELEPHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_SPOUSE_NAME);
            propertyPaths.Add(MapiPropertyTag.PR_SURNAME);
            propertyPaths.Add(MapiPropertyTag.PR_TELEX_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_TITLE);
            propertyPaths.Add(MapiPropertyTag.PR_TTYTDD_PHONE_NUMBER);
            propertyPaths.Add(MapiPropertyTag.PR_WEDDING_ANNIVERSARY);
            // Named contact properties from the Address set, read after the contact tags with the
            // same patterns: literal matching, Boolean.Parse, plain string copies and base64
            // decoding for the entry ids.
            propertyPaths.Add(selectedMailingAddressProperty);
            propertyPaths.Add(contactHasPictureProperty);
            propertyPaths.Add(fileAsProperty);
            propertyPaths.Add(instantMessengerAddressProperty);
            propertyPaths.Add(internetFreeBusyAddressProperty);
            propertyPaths.Add(businessAddressProperty);
            propertyPaths.Add(homeAddressProperty);
            propertyPaths.Add(otherAddressProperty);
            propertyPaths.Add(email1AddressProperty);
            propertyPaths.Add(email2AddressProperty);
            propertyPaths.Add(email3AddressProperty);
            propertyPaths.Add(email1DisplayNameProperty);
            propertyPaths.Add(email2DisplayNameProperty);
            propertyPaths.Add(email3DisplayNameProperty);
            propertyPaths.Add(email1DisplayAsProperty);
            propertyPaths.Add(email2DisplayAsProperty);
            propertyPaths.Add(email3DisplayAsProperty);
            propertyPaths.Add(email1TypeProperty);
            propertyPaths.Add(email2TypeProperty);
            propertyPaths.Add(email3TypeProperty);
            propertyPaths.Add(email1EntryIdProperty);
            propertyPaths.Add(email2EntryIdProperty);
            propertyPaths.Add(email3EntryIdProperty);
            // ItemPropertyPath.Attachments fills item.Attachments. Further down, a non-empty list
            // of attachment infos is what triggers the GetAttachments call and sets
            // message.HasAttachment.
            propertyPaths.Add(ItemPropertyPath.Attachments);
            propertyPaths.Add(ItemPropertyPath.HasAttachments);

            // Caller paths are appended after the built-in ones with no de-duplication. A caller
            // path naming a built-in property is added a second time, and its value is then also
            // turned into a Msg extended property by the custom-path loop near the end.
            for (int i = 0; i < customPropertyPaths.Count; i++)
            {
                propertyPaths.Add(customPropertyPaths[i]);
            }

            // One GetItem round trip carries the whole shape. The returned item supplies every
            // property and the attachment list, while recipient lists and attachment content need
            // further calls later on.
            ItemShape itemShape = new ItemShape(propertyPaths);
            // Every later read uses this item. Its ItemId, not the itemId argument, is what is
            // passed to GetMessage or GetAppointment when recipients are collected.
            Item item = GetItem(itemId, itemShape);

            // The message starts empty. Each block below fills at most one field (or appends to
            // one collection), so a property that is not returned never overwrites anything.
            Independentsoft.Msg.Message message = new Independentsoft.Msg.Message();

            // For plain string properties, the only check is whether the property came back at
            // all. The Value is copied as-is, even when null, because only the binary, date and
            // number readers also test Value.
            if (item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_CLASS] != null)
            {
                message.MessageClass = item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_CLASS].Value;
            }

            // Subject, SubjectPrefix, NormalizedSubject and ConversationTopic are copied
            // independently and none is derived from another here. A returned subject without a
            // prefix therefore leaves SubjectPrefix unset.
            if (item.ExtendedProperties[MapiPropertyTag.PR_SUBJECT] != null)
            {
                message.Subject = item.ExtendedProperties[MapiPropertyTag.PR_SUBJECT].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SUBJECT_PREFIX] != null)
            {
                message.SubjectPrefix = item.ExtendedProperties[MapiPropertyTag.PR_SUBJECT_PREFIX].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_CONVERSATION_TOPIC] != null)
            {
                message.ConversationTopic = item.ExtendedProperties[MapiPropertyTag.PR_CONVERSATION_TOPIC].Value;
            }

            // The display strings for Bcc, Cc and To are the server's flattened text. The
            // Recipients collection is built separately from typed lists near the end, and the two
            // are not compared.
            if (item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_BCC] != null)
            {
                message.DisplayBcc = item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_BCC].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_CC] != null)
            {
                message.DisplayCc = item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_CC].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_TO] != null)
            {
                message.DisplayTo = item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_TO].Value;
            }

            // PR_REPLY_RECIPIENT_NAMES is stored in message.ReplyTo as the single string the
            // server returns, without being split into names.
            if (item.ExtendedProperties[MapiPropertyTag.PR_REPLY_RECIPIENT_NAMES] != null)
            {
                message.ReplyTo = item.ExtendedProperties[MapiPropertyTag.PR_REPLY_RECIPIENT_NAMES].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_NORMALIZED_SUBJECT] != null)
            {
                message.NormalizedSubject = item.ExtendedProperties[MapiPropertyTag.PR_NORMALIZED_SUBJECT].Value;
            }

            // Only the plain-text body is read here. The compressed RTF and HTML bodies are
            // separate properties decoded from base64 in their own blocks.
            if (item.ExtendedProperties[MapiPropertyTag.PR_BODY] != null)
            {
                message.Body = item.ExtendedProperties[MapiPropertyTag.PR_BODY].Value;
            }

            // Binary tags need three guards before decoding: the property is present, its Value is
            // non-null, and the Value is non-empty. For example, "AQID" becomes the bytes 1, 2, 3.
            // An empty string is skipped and leaves RtfCompressed unset, while text that is not
            // valid base64 makes Convert.FromBase64String throw FormatException. The resulting
            // bytes are stored still compressed; nothing here expands them.
            if (item.ExtendedProperties[MapiPropertyTag.PR_RTF_COMPRESSED] != null && item.ExtendedProperties[MapiPropertyTag.PR_RTF_COMPRESSED].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_RTF_COMPRESSED].Value.Length > 0)
            {
                message.RtfCompressed = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_RTF_COMPRESSED].Value);
            }

            // The search key follows the same present, non-null, non-empty rule as the RTF body
            // before it is decoded from base64.
            if (item.ExtendedProperties[MapiPropertyTag.PR_SEARCH_KEY] != null && item.ExtendedProperties[MapiPropertyTag.PR_SEARCH_KEY].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_SEARCH_KEY].Value.Length > 0)
            {
                message.SearchKey = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_SEARCH_KEY].Value);
            }

            // The entry id is decoded the same way. An empty string leaves message.EntryId unset
            // rather than holding a zero-length array.
            if (item.ExtendedProperties[MapiPropertyTag.PR_ENTRYID] != null && item.ExtendedProperties[MapiPropertyTag.PR_ENTRYID].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_ENTRYID].Value.Length > 0)
            {
                message.EntryId = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_ENTRYID].Value);
            }

            // Date tags are guarded against a null Value and handed to Util.ParseDateTime. How the
            // string format is interpreted is left entirely to that helper.
            if (item.ExtendedProperties[MapiPropertyTag.PR_CREATION_TIME] != null && item.ExtendedProperties[MapiPropertyTag.PR_CREATION_TIME].Value != null)
            {
                message.CreationTime = Util.ParseDateTime(item.ExtendedProperties[MapiPropertyTag.PR_CREATION_TIME].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME] != null && item.ExtendedProperties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME].Value != null)
            {
                message.LastModificationTime = Util.ParseDateTime(item.ExtendedProperties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME] != null && item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME].Value != null)
            {
                message.MessageDeliveryTime = Util.ParseDateTime(item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_CLIENT_SUBMIT_TIME] != null && item.ExtendedProperties[MapiPropertyTag.PR_CLIENT_SUBMIT_TIME].Value != null)
            {
                message.ClientSubmitTime = Util.ParseDateTime(item.ExtendedProperties[MapiPropertyTag.PR_CLIENT_SUBMIT_TIME].Value);
            }

            // Creator and last-modifier names are copied as plain strings.
            if (item.ExtendedProperties[MapiPropertyTag.PR_CREATOR_NAME] != null)
            {
                message.CreatorName = item.ExtendedProperties[MapiPropertyTag.PR_CREATOR_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_LAST_MODIFIER_NAME] != null)
            {
                message.LastModifierName = item.ExtendedProperties[MapiPropertyTag.PR_LAST_MODIFIER_NAME].Value;
            }

            // The internet message id is copied as-is, with no parsing or normalising.
            if (item.ExtendedProperties[MapiPropertyTag.PR_INTERNET_MESSAGE_ID] != null)
            {
                message.InternetMessageId = item.ExtendedProperties[MapiPropertyTag.PR_INTERNET_MESSAGE_ID].Value;
            }

            // The conversation index is binary and is decoded from base64 only when its text is
            // non-empty.
            if (item.ExtendedProperties[MapiPropertyTag.PR_CONVERSATION_INDEX] != null && item.ExtendedProperties[MapiPropertyTag.PR_CONVERSATION_INDEX].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_CONVERSATION_INDEX].Value.Length > 0)
            {
                message.ConversationIndex = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_CONVERSATION_INDEX].Value);
            }

            // Boolean.Parse accepts "True" or "False" in any letter case, with surrounding
            // whitespace. Any other text, such as "1", throws FormatException, and a null Value
            // throws ArgumentNullException, because these boolean readers test only that the
            // property is present.
            if (item.ExtendedProperties[MapiPropertyTag.PR_ATTR_HIDDEN] != null)
            {
                message.IsHidden = Boolean.Parse(item.ExtendedProperties[MapiPropertyTag.PR_ATTR_HIDDEN].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_ATTR_READONLY] != null)
            {
                message.IsReadOnly = Boolean.Parse(item.ExtendedProperties[MapiPropertyTag.PR_ATTR_READONLY].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_ATTR_SYSTEM] != null)
            {
                message.IsSystem = Boolean.Parse(item.ExtendedProperties[MapiPropertyTag.PR_ATTR_SYSTEM].Value);
            }

            // RtfInSync, ReadReceiptRequested and DeliveryReportRequested follow the same
            // Boolean.Parse rule as the three attribute flags above.
            if (item.ExtendedProperties[MapiPropertyTag.PR_RTF_IN_SYNC] != null)
            {
                message.RtfInSync = Boolean.Parse(item.ExtendedProperties[MapiPropertyTag.PR_RTF_IN_SYNC].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_READ_RECEIPT_REQUESTED] != null)
            {
                message.ReadReceiptRequested = Boolean.Parse(item.ExtendedProperties[MapiPropertyTag.PR_READ_RECEIPT_REQUESTED].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_ORIGINATOR_DELIVERY_REPORT_REQUESTED] != null)
            {
                message.DeliveryReportRequested = Boolean.Parse(item.ExtendedProperties[MapiPropertyTag.PR_ORIGINATOR_DELIVERY_REPORT_REQUESTED].Value);
            }

            // The HTML body is decoded from base64 straight into bytes. No character-set
            // conversion happens here, so BodyHtml holds exactly the bytes the server encoded.
            if (item.ExtendedProperties[MapiPropertyTag.PR_HTML] != null && item.ExtendedProperties[MapiPropertyTag.PR_HTML].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_HTML].Value.Length > 0)
            {
                message.BodyHtml = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_HTML].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENSITIVITY] != null)
            {
                // Enumerated tags are matched with exact string equality against decimal literals:
                // "1" gives Personal, "2" gives Private and "3" gives Confidential. "0", or text
                // such as "01" or " 1", matches nothing and leaves Sensitivity at its default.
                if (item.ExtendedProperties[MapiPropertyTag.PR_SENSITIVITY].Value == "1")
                {
                    message.Sensitivity = Independentsoft.Msg.Sensitivity.Personal;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_SENSITIVITY].Value == "2")
                {
                    message.Sensitivity = Independentsoft.Msg.Sensitivity.Private;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_SENSITIVITY].Value == "3")
                {
                    message.Sensitivity = Independentsoft.Msg.Sensitivity.Confidential;
                }
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_IMPORTANCE] != null)
            {
                // Importance maps "0", "1" and "2" to Low, Normal and High. Any other text leaves
                // the field unset.
                if (item.ExtendedProperties[MapiPropertyTag.PR_IMPORTANCE].Value == "0")
                {
                    message.Importance = Independentsoft.Msg.Importance.Low;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_IMPORTANCE].Value == "1")
                {
                    message.Importance = Independentsoft.Msg.Importance.Normal;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_IMPORTANCE].Value == "2")
                {
                    message.Importance = Independentsoft.Msg.Importance.High;
                }
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_PRIORITY] != null)
            {
                // Priority is signed: "-1" gives Low, "0" gives Normal and "1" gives High. "2" or
                // any other text leaves Priority unset.
                if (item.ExtendedProperties[MapiPropertyTag.PR_PRIORITY].Value == "-1")
                {
                    message.Priority = Independentsoft.Msg.Priority.Low;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_PRIORITY].Value == "0")
                {
                    message.Priority = Independentsoft.Msg.Priority.Normal;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_PRIORITY].Value == "1")
                {
                    message.Priority = Independentsoft.Msg.Priority.High;
                }
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_ICON] != null)
            {
                // The flag icon has six recognised literals, "1" through "6", each giving one
                // colour. "0", or any value above "6", leaves FlagIcon unset.
                if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_ICON].Value == "1")
                {
                    message.FlagIcon = Independentsoft.Msg.FlagIcon.Purple;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_ICON].Value == "2")
                {
                    message.FlagIcon = Independentsoft.Msg.FlagIcon.Orange;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_ICON].Value == "3")
                {
                    message.FlagIcon = Independentsoft.Msg.FlagIcon.Green;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_ICON].Value == "4")
                {
                    message.FlagIcon = Independentsoft.Msg.FlagIcon.Yellow;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_ICON].Value == "5")
                {
                    message.FlagIcon = Independentsoft.Msg.FlagIcon.Blue;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_ICON].Value == "6")
                {
                    message.FlagIcon = Independentsoft.Msg.FlagIcon.Red;
                }
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_STATUS] != null)
            {
                // Only "1" (Complete) and "2" (Marked) are recognised for the flag status. Any
                // other returned value leaves FlagStatus unset.
                if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_STATUS].Value == "1")
                {
                    message.FlagStatus = Independentsoft.Msg.FlagStatus.Complete;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_FLAG_STATUS].Value == "2")
                {
                    message.FlagStatus = Independentsoft.Msg.FlagStatus.Marked;
                }
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_ADDRTYPE] != null)
            {
                // The received-representing block starts the four five-field groups: address type,
                // e-mail address and name are copied as strings, and entry id and search key are
                // base64-decoded when non-empty.
                message.ReceivedRepresentingAddressType = item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_ADDRTYPE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_EMAIL_ADDRESS] != null)
            {
                message.ReceivedRepresentingEmailAddress = item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_EMAIL_ADDRESS].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_ENTRYID] != null && item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_ENTRYID].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_ENTRYID].Value.Length > 0)
            {
                // Entry ids from every group are decoded only when non-empty. Malformed base64 in
                // any one of them throws, and the whole conversion stops there.
                message.ReceivedRepresentingEntryId = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_ENTRYID].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_NAME] != null)
            {
                message.ReceivedRepresentingName = item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_SEARCH_KEY] != null && item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_SEARCH_KEY].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_SEARCH_KEY].Value.Length > 0)
            {
                message.ReceivedRepresentingSearchKey = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_RCVD_REPRESENTING_SEARCH_KEY].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_ADDRTYPE] != null)
            {
                // The received-by group repeats the five-field pattern of the
                // received-representing group with its own tags.
                message.ReceivedByAddressType = item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_ADDRTYPE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_EMAIL_ADDRESS] != null)
            {
                message.ReceivedByEmailAddress = item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_EMAIL_ADDRESS].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_ENTRYID] != null && item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_ENTRYID].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_ENTRYID].Value.Length > 0)
            {
                message.ReceivedByEntryId = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_ENTRYID].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_NAME] != null)
            {
                message.ReceivedByName = item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_SEARCH_KEY] != null && item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_SEARCH_KEY].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_SEARCH_KEY].Value.Length > 0)
            {
                message.ReceivedBySearchKey = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_RECEIVED_BY_SEARCH_KEY].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENDER_ADDRTYPE] != null)
            {
                // The sender group uses the same five-field pattern. SenderEmailAddress is copied
                // whatever address type SenderAddressType reports.
                message.SenderAddressType = item.ExtendedProperties[MapiPropertyTag.PR_SENDER_ADDRTYPE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENDER_EMAIL_ADDRESS] != null)
            {
                message.SenderEmailAddress = item.ExtendedProperties[MapiPropertyTag.PR_SENDER_EMAIL_ADDRESS].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENDER_ENTRYID] != null && item.ExtendedProperties[MapiPropertyTag.PR_SENDER_ENTRYID].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_SENDER_ENTRYID].Value.Length > 0)
            {
                message.SenderEntryId = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_SENDER_ENTRYID].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENDER_NAME] != null)
            {
                message.SenderName = item.ExtendedProperties[MapiPropertyTag.PR_SENDER_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENDER_SEARCH_KEY] != null && item.ExtendedProperties[MapiPropertyTag.PR_SENDER_SEARCH_KEY].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_SENDER_SEARCH_KEY].Value.Length > 0)
            {
                message.SenderSearchKey = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_SENDER_SEARCH_KEY].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_ADDRTYPE] != null)
            {
                // The sent-representing group, the last of the four, uses the same five-field
                // pattern.
                message.SentRepresentingAddressType = item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_ADDRTYPE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_EMAIL_ADDRESS] != null)
            {
                message.SentRepresentingEmailAddress = item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_EMAIL_ADDRESS].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_ENTRYID] != null && item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_ENTRYID].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_ENTRYID].Value.Length > 0)
            {
                message.SentRepresentingEntryId = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_ENTRYID].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_NAME] != null)
            {
                message.SentRepresentingName = item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_SEARCH_KEY] != null && item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_SEARCH_KEY].Value != null && item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_SEARCH_KEY].Value.Length > 0)
            {
                message.SentRepresentingSearchKey = Convert.FromBase64String(item.ExtendedProperties[MapiPropertyTag.PR_SENT_REPRESENTING_SEARCH_KEY].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_TRANSPORT_MESSAGE_HEADERS] != null)
            {
                // The transport headers are kept as one raw string and not split into individual
                // headers.
                message.TransportMessageHeaders = item.ExtendedProperties[MapiPropertyTag.PR_TRANSPORT_MESSAGE_HEADERS].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_LAST_VERB_EXECUTED] != null)
            {
                // Only "102", "103" and "104" are recognised, giving ReplyToSender, ReplyToAll and
                // Forward. Any other verb number leaves LastVerbExecuted unset.
                if (item.ExtendedProperties[MapiPropertyTag.PR_LAST_VERB_EXECUTED].Value == "102")
                {
                    message.LastVerbExecuted = Independentsoft.Msg.LastVerbExecuted.ReplyToSender;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_LAST_VERB_EXECUTED].Value == "103")
                {
                    message.LastVerbExecuted = Independentsoft.Msg.LastVerbExecuted.ReplyToAll;
                }
                else if (item.ExtendedProperties[MapiPropertyTag.PR_LAST_VERB_EXECUTED].Value == "104")
                {
                    message.LastVerbExecuted = Independentsoft.Msg.LastVerbExecuted.Forward;
                }
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_LAST_VERB_EXECUTION_TIME] != null && item.ExtendedProperties[MapiPropertyTag.PR_LAST_VERB_EXECUTION_TIME].Value != null)
            {
                // The execution time of the last verb is parsed separately and is set even when
                // the verb number itself was not recognised.
                message.LastVerbExecutionTime = Util.ParseDateTime(item.ExtendedProperties[MapiPropertyTag.PR_LAST_VERB_EXECUTION_TIME].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_CODEPAGE] != null && item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_CODEPAGE].Value != null)
            {
                // long.Parse uses the current culture's number rules. Non-numeric text throws
                // FormatException, and a value outside the long range throws OverflowException.
                message.MessageCodePage = long.Parse(item.ExtendedProperties[MapiPropertyTag.PR_MESSAGE_CODEPAGE].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_INTERNET_CPID] != null && item.ExtendedProperties[MapiPropertyTag.PR_INTERNET_CPID].Value != null)
            {
                message.InternetCodePage = long.Parse(item.ExtendedProperties[MapiPropertyTag.PR_INTERNET_CPID].Value);
            }

            //mapi

            if (item.ExtendedProperties[outlookVersionProperty] != null)
            {
                // From here on, the readers use the named properties declared at the top, with the
                // same patterns as the standard tags.
                message.OutlookVersion = item.ExtendedProperties[outlookVersionProperty].Value;
            }

            if (item.ExtendedProperties[outlookInternalVersionProperty] != null && item.ExtendedProperties[outlookInternalVersionProperty].Value != null)
            {
                // The integer version is parsed with long.Parse and is independent of the
                // OutlookVersion string above.
                message.OutlookInternalVersion = long.Parse(item.ExtendedProperties[outlookInternalVersionProperty].Value);
            }

            if (item.ExtendedProperties[commonStartProperty] != null && item.ExtendedProperties[commonStartProperty].Value != null)
            {
                // The common start and end times are each read only when their Value is non-null,
                // and they are not compared with each other.
                message.CommonStartTime = Util.ParseDateTime(item.ExtendedProperties[commonStartProperty].Value);
            }

            if (item.ExtendedProperties[commonEndProperty] != null && item.ExtendedProperties[commonEndProperty].Value != null)
            {
                message.CommonEndTime = Util.ParseDateTime(item.ExtendedProperties[commonEndProperty].Value);
            }

            if (item.ExtendedProperties[startDateForTaskProperty] != null && item.ExtendedProperties[startDateForTaskProperty].Value != null)
            {
                message.FlagDueBy = Util.ParseDateTime(item.ExtendedProperties[startDateForTaskProperty].Value);
            }

            if (item.ExtendedProperties[isRecurringProperty] != null)
            {
                // IsRecurring is read with Boolean.Parse, so the returned text must be a boolean
                // literal.
                message.IsRecurring = Boolean.Parse(item.ExtendedProperties[isRecurringProperty].Value);
            }

            if (item.ExtendedProperties[reminderTimeProperty] != null && item.ExtendedProperties[reminderTimeProperty].Value != null)
            {
                // The reminder time is parsed as a date, and the minutes-before-start value as a
                // whole number; for example, "15" becomes 15.
                message.ReminderTime = Util.ParseDateTime(item.ExtendedProperties[reminderTimeProperty].Value);
            }

            if (item.ExtendedProperties[minutesBeforeStartProperty] != null && item.ExtendedProperties[minutesBeforeStartProperty].Value != null)
            {
                message.ReminderMinutesBeforeStart = long.Parse(item.ExtendedProperties[minutesBeforeStartProperty].Value);
            }

            if (item.ExtendedProperties[companiesProperty] != null && item.ExtendedProperties[companiesProperty].Values != null)
            {
                // Each string in Values is appended to message.Companies in the order returned.
                // Because the Values collection is null-checked first, a property returned without
                // values adds nothing.
                foreach (string company in item.ExtendedProperties[companiesProperty].Values)
                {
                    message.Companies.Add(company);
                }
            }

            // Categories come from the typed item property requested through "item:Categories",
            // not from an extended property.
            if (item.Categories != null)
            {
                // Each category string is added to message.Categories in the order the item
                // returns them.
                foreach (string category in item.Categories)
                {
                    message.Categories.Add(category);
                }
            }

            if (item.ExtendedProperties[billingInformationProperty] != null)
            {
                // Billing information, mileage and the reminder sound file are copied as plain
                // strings, with no parsing.
                message.BillingInformation = item.ExtendedProperties[billingInformationProperty].Value;
            }

            if (item.ExtendedProperties[mileageProperty] != null)
            {
                message.Mileage = item.ExtendedProperties[mileageProperty].Value;
            }

            if (item.ExtendedProperties[reminderSoundFileProperty] != null)
            {
                message.ReminderSoundFile = item.ExtendedProperties[reminderSoundFileProperty].Value;
            }

            if (item.ExtendedProperties[isPrivateProperty] != null)
            {
                // IsPrivate, IsReminderSet, ReminderOverrideDefault and ReminderPlaySound all use
                // Boolean.Parse and test only that the property is present.
                message.IsPrivate = Boolean.Parse(item.ExtendedProperties[isPrivateProperty].Value);
            }

            if (item.ExtendedProperties[isReminderSetProperty] != null)
            {
                message.IsReminderSet = Boolean.Parse(item.ExtendedProperties[isReminderSetProperty].Value);
            }

            if (item.ExtendedProperties[reminderOverrideDefaultProperty] != null)
            {
                message.ReminderOverrideDefault = Boolean.Parse(item.ExtendedProperties[reminderOverrideDefaultProperty].Value);
            }

            if (item.ExtendedProperties[reminderPlaySoundProperty] != null)
            {
                message.ReminderPlaySound = Boolean.Parse(item.ExtendedProperties[reminderPlaySoundProperty].Value);
            }

            if (item.ExtendedProperties[appointmentStartTimeProperty] != null && item.ExtendedProperties[appointmentStartTimeProperty].Value != null)
            {
                // The appointment start and end times are parsed separately. Neither is checked
                // against the other or against IsAllDayEvent.
                message.AppointmentStartTime = Util.ParseDateTime(item.ExtendedProperties[appointmentStartTimeProperty].Value);
            }

            if (item.ExtendedProperties[appointmentEndTimeProperty] != null && item.ExtendedProperties[appointmentEndTimeProperty].Value != null)
            {
                message.AppointmentEndTime = Util.ParseDateTime(item.ExtendedProperties[appointmentEndTimeProperty].Value);
            }

            if (item.ExtendedProperties[isAllDayEventProperty] != null)
            {
                // IsAllDayEvent is read with Boolean.Parse and must be a boolean literal.
                message.IsAllDayEvent = Boolean.Parse(item.ExtendedProperties[isAllDayEventProperty].Value);
            }

            if (item.ExtendedProperties[locationProperty] != null)
            {
                // The location is copied as a plain string.
                message.Location = item.ExtendedProperties[locationProperty].Value;
            }

            if (item.ExtendedProperties[busyStatusProperty] != null)
            {
                // The busy status maps "0", "1", "2" and "3" to Free, Tentative, Busy and
                // OutOfOffice. Any other text leaves BusyStatus unset.
                if (item.ExtendedProperties[busyStatusProperty].Value == "0")
                {
                    message.BusyStatus = Independentsoft.Msg.BusyStatus.Free;
                }
                else if (item.ExtendedProperties[busyStatusProperty].Value == "1")
                {
                    message.BusyStatus = Independentsoft.Msg.BusyStatus.Tentative;
                }
                else if (item.ExtendedProperties[busyStatusProperty].Value == "2")
                {
                    message.BusyStatus = Independentsoft.Msg.BusyStatus.Busy;
                }
                else if (item.ExtendedProperties[busyStatusProperty].Value == "3")
                {
                    message.BusyStatus = Independentsoft.Msg.BusyStatus.OutOfOffice;
                }
            }

            if (item.ExtendedProperties[meetingStatusProperty] != null)
            {
                // The meeting status recognises "0", "1", "3", "4" and "5". A returned "2", like
                // any unlisted value, leaves MeetingStatus unset.
                if (item.ExtendedProperties[meetingStatusProperty].Value == "0")
                {
                    message.MeetingStatus = Independentsoft.Msg.MeetingStatus.NonMeeting;
                }
                else if (item.ExtendedProperties[meetingStatusProperty].Value == "1")
                {
                    message.MeetingStatus = Independentsoft.Msg.MeetingStatus.Meeting;
                }
                else if (item.ExtendedProperties[meetingStatusProperty].Value == "3")
                {
                    message.MeetingStatus = Independentsoft.Msg.MeetingStatus.Received;
                }
                else if (item.ExtendedProperties[meetingStatusProperty].Value == "4")
                {
                    message.MeetingStatus = Independentsoft.Msg.MeetingStatus.CanceledOrganizer;
                }
                else if (item.ExtendedProperties[meetingStatusProperty].Value == "5")
                {
                    message.MeetingStatus = Independentsoft.Msg.MeetingStatus.Canceled;
                }
            }

            if (item.ExtendedProperties[responseStatusProperty] != null)
            {
                // The response status recognises "1" through "5". A returned "0" leaves
                // ResponseStatus unset.
                if (item.ExtendedProperties[responseStatusProperty].Value == "1")
                {
                    message.ResponseStatus = Independentsoft.Msg.ResponseStatus.Organized;
                }
                else if (item.ExtendedProperties[responseStatusProperty].Value == "2")
                {
                    message.ResponseStatus = Independentsoft.Msg.ResponseStatus.Tentative;
                }
                else if (item.ExtendedProperties[responseStatusProperty].Value == "3")
                {
                    message.ResponseStatus = Independentsoft.Msg.ResponseStatus.Accepted;
                }
                else if (item.ExtendedProperties[responseStatusProperty].Value == "4")
                {
                    message.ResponseStatus = Independentsoft.Msg.ResponseStatus.Declined;
                }
                else if (item.ExtendedProperties[responseStatusProperty].Value == "5")
                {
                    message.ResponseStatus = Independentsoft.Msg.ResponseStatus.NotResponded;
                }
            }

            if (item.ExtendedProperties[recurrenceTypeProperty] != null)
            {
                // The recurrence type recognises "1", "2", "3", "5", "6" and "7". A returned "4"
                // or any other value leaves RecurrenceType unset.
                if (item.ExtendedProperties[recurrenceTypeProperty].Value == "1")
                {
                    message.RecurrenceType = Independentsoft.Msg.RecurrenceType.Daily;
                }
                else if (item.ExtendedProperties[recurrenceTypeProperty].Value == "2")
                {
                    message.RecurrenceType = Independentsoft.Msg.RecurrenceType.Weekly;
                }
                else if (item.ExtendedProperties[recurrenceTypeProperty].Value == "3")
                {
                    message.RecurrenceType = Independentsoft.Msg.RecurrenceType.Monthly;
                }
                else if (item.ExtendedProperties[recurrenceTypeProperty].Value == "5")
                {
                    message.RecurrenceType = Independentsoft.Msg.RecurrenceType.MonthNth;
                }
                else if (item.ExtendedProperties[recurrenceTypeProperty].Value == "6")
                {
                    message.RecurrenceType = Independentsoft.Msg.RecurrenceType.Yearly;
                }
                else if (item.ExtendedProperties[recurrenceTypeProperty].Value == "7")
                {
                    message.RecurrenceType = Independentsoft.Msg.RecurrenceType.YearNth;
                }
            }

            if (item.ExtendedProperties[appointmentMessageClassProperty] != null)
            {
                // The appointment message class, time zone and recurrence pattern description are
                // copied as plain strings, with no parsing.
                message.AppointmentMessageClass = item.ExtendedProperties[appointmentMessageClassProperty].Value;
            }

            if (item.ExtendedProperties[timeZoneProperty] != null)
            {
                message.TimeZone = item.ExtendedProperties[timeZoneProperty].Value;
            }

            if (item.ExtendedProperties[recurrencePatternDescription] != null)
            {
                message.RecurrencePatternDescription = item.ExtendedProperties[recurrencePatternDescription].Value;
            }

            if (item.ExtendedProperties[guidProperty] != null && item.ExtendedProperties[guidProperty].Value != null && item.ExtendedProperties[guidProperty].Value.Length > 0)
            {
                // The Guid property is decoded from base64 only when non-empty, the same rule as
                // the standard binary tags.
                message.Guid = System.Convert.FromBase64String(item.ExtendedProperties[guidProperty].Value);
            }

            if (item.ExtendedProperties[labelProperty] != null && item.ExtendedProperties[labelProperty].Value != null)
            {
                // Label and duration are whole numbers parsed with long.Parse; for example, "30"
                // becomes 30.
                message.Label = long.Parse(item.ExtendedProperties[labelProperty].Value);
            }

            if (item.ExtendedProperties[durationProperty] != null && item.ExtendedProperties[durationProperty].Value != null)
            {
                message.Duration = long.Parse(item.ExtendedProperties[durationProperty].Value);
            }

            if (item.ExtendedProperties[taskStartDateProperty] != null && item.ExtendedProperties[taskStartDateProperty].Value != null)
            {
                // The task start and due dates are parsed independently. Neither is checked
                // against the other.
                message.TaskStartDate = Util.ParseDateTime(item.ExtendedProperties[taskStartDateProperty].Value);
            }

            if (item.ExtendedProperties[taskDueDateProperty] != null && item.ExtendedProperties[taskDueDateProperty].Value != null)
            {
                message.TaskDueDate = Util.ParseDateTime(item.ExtendedProperties[taskDueDateProperty].Value);
            }

            if (item.ExtendedProperties[ownerProperty] != null)
            {
                // Owner and delegator are copied as plain strings.
                message.Owner = item.ExtendedProperties[ownerProperty].Value;
            }

            if (item.ExtendedProperties[delegatorProperty] != null)
            {
                message.Delegator = item.ExtendedProperties[delegatorProperty].Value;
            }

            if (item.ExtendedProperties[percentCompleteProperty] != null && item.ExtendedProperties[percentCompleteProperty].Value != null)
            {
                // The value is parsed with the invariant culture, so "0.75" reads as 0.75 in every
                // locale, and then multiplied by 100. For example, "0.75" gives 75 and "1" gives
                // 100.
                message.PercentComplete = double.Parse(item.ExtendedProperties[percentCompleteProperty].Value, CultureInfo.InvariantCulture) * 100;
            }

            if (item.ExtendedProperties[actualWorkProperty] != null && item.ExtendedProperties[actualWorkProperty].Value != null)
            {
                // Actual and total work are parsed with long.Parse. Their relation to each other
                // is not checked.
                message.ActualWork = long.Parse(item.ExtendedProperties[actualWorkProperty].Value);
            }

            if (item.ExtendedProperties[totalWorkProperty] != null && item.ExtendedProperties[totalWorkProperty].Value != null)
            {
                message.TotalWork = long.Parse(item.ExtendedProperties[totalWorkProperty].Value);
            }

            if (item.ExtendedProperties[isTeamTaskProperty] != null)
            {
                // IsTeamTask and IsComplete are read with Boolean.Parse and must be boolean
                // literals.
                message.IsTeamTask = Boolean.Parse(item.ExtendedProperties[isTeamTaskProperty].Value);
            }

            if (item.ExtendedProperties[isCompleteProperty] != null)
            {
                message.IsComplete = Boolean.Parse(item.ExtendedProperties[isCompleteProperty].Value);
            }

            if (item.ExtendedProperties[dateCompletedProperty] != null && item.ExtendedProperties[dateCompletedProperty].Value != null)
            {
                // The completion date is parsed only when its Value is non-null. It is not tied to
                // IsComplete.
                message.DateCompleted = Util.ParseDateTime(item.ExtendedProperties[dateCompletedProperty].Value);
            }

            if (item.ExtendedProperties[taskStatusProperty] != null)
            {
                // The task status maps "0" through "4" to NotStarted, InProgress, Completed,
                // WaitingOnOthers and Deferred. Other text leaves TaskStatus unset.
                if (item.ExtendedProperties[taskStatusProperty].Value == "0")
                {
                    message.TaskStatus = Independentsoft.Msg.TaskStatus.NotStarted;
                }
                else if (item.ExtendedProperties[taskStatusProperty].Value == "1")
                {
                    message.TaskStatus = Independentsoft.Msg.TaskStatus.InProgress;
                }
                else if (item.ExtendedProperties[taskStatusProperty].Value == "2")
                {
                    message.TaskStatus = Independentsoft.Msg.TaskStatus.Completed;
                }
                else if (item.ExtendedProperties[taskStatusProperty].Value == "3")
                {
                    message.TaskStatus = Independentsoft.Msg.TaskStatus.WaitingOnOthers;
                }
                else if (item.ExtendedProperties[taskStatusProperty].Value == "4")
                {
                    message.TaskStatus = Independentsoft.Msg.TaskStatus.Deferred;
                }
            }

            if (item.ExtendedProperties[taskOwnershipProperty] != null)
            {
                // Task ownership maps "0", "1" and "2" to New, Delegated and Own. Any other value
                // leaves TaskOwnership unset.
                if (item.ExtendedProperties[taskOwnershipProperty].Value == "0")
                {
                    message.TaskOwnership = Independentsoft.Msg.TaskOwnership.New;
                }
                else if (item.ExtendedProperties[taskOwnershipProperty].Value == "1")
                {
                    message.TaskOwnership = Independentsoft.Msg.TaskOwnership.Delegated;
                }
                else if (item.ExtendedProperties[taskOwnershipProperty].Value == "2")
                {
                    message.TaskOwnership = Independentsoft.Msg.TaskOwnership.Own;
                }
            }

            if (item.ExtendedProperties[delegationStateProperty] != null)
            {
                // The delegation state maps "0" through "4" to Owned, OwnNew, Accepted, Declined
                // and NoMatch. Any other value leaves TaskDelegationState unset.
                if (item.ExtendedProperties[delegationStateProperty].Value == "0")
                {
                    message.TaskDelegationState = Independentsoft.Msg.TaskDelegationState.Owned;
                }
                else if (item.ExtendedProperties[delegationStateProperty].Value == "1")
                {
                    message.TaskDelegationState = Independentsoft.Msg.TaskDelegationState.OwnNew;
                }
                else if (item.ExtendedProperties[delegationStateProperty].Value == "2")
                {
                    message.TaskDelegationState = Independentsoft.Msg.TaskDelegationState.Accepted;
                }
                else if (item.ExtendedProperties[delegationStateProperty].Value == "3")
                {
                    message.TaskDelegationState = Independentsoft.Msg.TaskDelegationState.Declined;
                }
                else if (item.ExtendedProperties[delegationStateProperty].Value == "4")
                {
                    message.TaskDelegationState = Independentsoft.Msg.TaskDelegationState.NoMatch;
                }
            }

            if (item.ExtendedProperties[noteWidthProperty] != null && item.ExtendedProperties[noteWidthProperty].Value != null)
            {
                // The four note geometry values are parsed with long.Parse, each only when its
                // Value is non-null.
                message.NoteWidth = long.Parse(item.ExtendedProperties[noteWidthProperty].Value);
            }

            if (item.ExtendedProperties[noteHeightProperty] != null && item.ExtendedProperties[noteHeightProperty].Value != null)
            {
                message.NoteHeight = long.Parse(item.ExtendedProperties[noteHeightProperty].Value);
            }

            if (item.ExtendedProperties[noteLeftProperty] != null && item.ExtendedProperties[noteLeftProperty].Value != null)
            {
                message.NoteLeft = long.Parse(item.ExtendedProperties[noteLeftProperty].Value);
            }

            if (item.ExtendedProperties[noteTopProperty] != null && item.ExtendedProperties[noteTopProperty].Value != null)
            {
                message.NoteTop = long.Parse(item.ExtendedProperties[noteTopProperty].Value);
            }

            if (item.ExtendedProperties[noteColorProperty] != null)
            {
                // The note colour maps "0" through "4" to Blue, Green, Pink, Yellow and White.
                // Other values leave NoteColor unset.
                if (item.ExtendedProperties[noteColorProperty].Value == "0")
                {
                    message.NoteColor = Independentsoft.Msg.NoteColor.Blue;
                }
                else if (item.ExtendedProperties[noteColorProperty].Value == "1")
                {
                    message.NoteColor = Independentsoft.Msg.NoteColor.Green;
                }
                else if (item.ExtendedProperties[noteColorProperty].Value == "2")
                {
                    message.NoteColor = Independentsoft.Msg.NoteColor.Pink;
                }
                else if (item.ExtendedProperties[noteColorProperty].Value == "3")
                {
                    message.NoteColor = Independentsoft.Msg.NoteColor.Yellow;
                }
                else if (item.ExtendedProperties[noteColorProperty].Value == "4")
                {
                    message.NoteColor = Independentsoft.Msg.NoteColor.White;
                }
            }

            if (item.ExtendedProperties[journalStartTimeProperty] != null && item.ExtendedProperties[journalStartTimeProperty].Value != null)
            {
                // The journal start and end times are parsed independently, and JournalDuration is
                // read from its own property rather than computed from them.
                message.JournalStartTime = Util.ParseDateTime(item.ExtendedProperties[journalStartTimeProperty].Value);
            }

            if (item.ExtendedProperties[journalEndTimeProperty] != null && item.ExtendedProperties[journalEndTimeProperty].Value != null)
            {
                message.JournalEndTime = Util.ParseDateTime(item.ExtendedProperties[journalEndTimeProperty].Value);
            }

            if (item.ExtendedProperties[journalTypeProperty] != null)
            {
                // The journal type and its description are copied as plain strings.
                message.JournalType = item.ExtendedProperties[journalTypeProperty].Value;
            }

            if (item.ExtendedProperties[journalTypeDescriptionProperty] != null)
            {
                message.JournalTypeDescription = item.ExtendedProperties[journalTypeDescriptionProperty].Value;
            }

            if (item.ExtendedProperties[journalDurationProperty] != null && item.ExtendedProperties[journalDurationProperty].Value != null)
            {
                message.JournalDuration = long.Parse(item.ExtendedProperties[journalDurationProperty].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BIRTHDAY] != null && item.ExtendedProperties[MapiPropertyTag.PR_BIRTHDAY].Value != null)
            {
                // The birthday is parsed only when its Value is non-null.
                message.Birthday = Util.ParseDateTime(item.ExtendedProperties[MapiPropertyTag.PR_BIRTHDAY].Value);
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_CHILDRENS_NAMES] != null)
            {
                // Each child's name from the multi-valued property is appended to
                // message.ChildrenNames in the order returned.
                foreach (string childName in item.ExtendedProperties[MapiPropertyTag.PR_CHILDRENS_NAMES].Values)
                {
                    message.ChildrenNames.Add(childName);
                }
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_ASSISTANT] != null)
            {
                // The contact fields from here to the anniversary are plain string copies. Each is
                // set only when its tag came back.
                message.AssistantName = item.ExtendedProperties[MapiPropertyTag.PR_ASSISTANT].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_ASSISTANT_TELEPHONE_NUMBER] != null)
            {
                message.AssistantPhone = item.ExtendedProperties[MapiPropertyTag.PR_ASSISTANT_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_TELEPHONE_NUMBER] != null)
            {
                // The two business phone numbers, the fax number and the home page fill separate
                // message fields, with no ordering or merging between them.
                message.BusinessPhone = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS2_TELEPHONE_NUMBER] != null)
            {
                message.BusinessPhone2 = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS2_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_FAX_NUMBER] != null)
            {
                message.BusinessFax = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_FAX_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_HOME_PAGE] != null)
            {
                message.BusinessHomePage = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_HOME_PAGE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_CALLBACK_TELEPHONE_NUMBER] != null)
            {
                message.CallbackPhone = item.ExtendedProperties[MapiPropertyTag.PR_CALLBACK_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_CAR_TELEPHONE_NUMBER] != null)
            {
                message.CarPhone = item.ExtendedProperties[MapiPropertyTag.PR_CAR_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_CELLULAR_TELEPHONE_NUMBER] != null)
            {
                message.CellularPhone = item.ExtendedProperties[MapiPropertyTag.PR_CELLULAR_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_COMPANY_MAIN_PHONE_NUMBER] != null)
            {
                message.CompanyMainPhone = item.ExtendedProperties[MapiPropertyTag.PR_COMPANY_MAIN_PHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_COMPUTER_NETWORK_NAME] != null)
            {
                message.ComputerNetworkName = item.ExtendedProperties[MapiPropertyTag.PR_COMPUTER_NETWORK_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_CUSTOMER_ID] != null)
            {
                message.CustomerId = item.ExtendedProperties[MapiPropertyTag.PR_CUSTOMER_ID].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_DEPARTMENT_NAME] != null)
            {
                message.DepartmentName = item.ExtendedProperties[MapiPropertyTag.PR_DEPARTMENT_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_NAME] != null)
            {
                // DisplayName and DisplayNamePrefix are copied independently. Neither is rebuilt
                // from the given name, middle name or surname.
                message.DisplayName = item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_NAME_PREFIX] != null)
            {
                message.DisplayNamePrefix = item.ExtendedProperties[MapiPropertyTag.PR_DISPLAY_NAME_PREFIX].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_FTP_SITE] != null)
            {
                message.FtpSite = item.ExtendedProperties[MapiPropertyTag.PR_FTP_SITE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_GENERATION] != null)
            {
                message.Generation = item.ExtendedProperties[MapiPropertyTag.PR_GENERATION].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_GIVEN_NAME] != null)
            {
                message.GivenName = item.ExtendedProperties[MapiPropertyTag.PR_GIVEN_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_GOVERNMENT_ID_NUMBER] != null)
            {
                message.GovernmentId = item.ExtendedProperties[MapiPropertyTag.PR_GOVERNMENT_ID_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOBBIES] != null)
            {
                message.Hobbies = item.ExtendedProperties[MapiPropertyTag.PR_HOBBIES].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME2_TELEPHONE_NUMBER] != null)
            {
                message.HomePhone2 = item.ExtendedProperties[MapiPropertyTag.PR_HOME2_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_CITY] != null)
            {
                // The home address components (city, country, postal code, post office box, state
                // and street) are copied one by one. They are not joined into HomeAddress, which
                // has its own named property further down.
                message.HomeAddressCity = item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_CITY].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_COUNTRY] != null)
            {
                message.HomeAddressCountry = item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_COUNTRY].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_POSTAL_CODE] != null)
            {
                message.HomeAddressPostalCode = item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_POSTAL_CODE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_POST_OFFICE_BOX] != null)
            {
                message.HomeAddressPostOfficeBox = item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_POST_OFFICE_BOX].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_STATE_OR_PROVINCE] != null)
            {
                message.HomeAddressState = item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_STATE_OR_PROVINCE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_STREET] != null)
            {
                message.HomeAddressStreet = item.ExtendedProperties[MapiPropertyTag.PR_HOME_ADDRESS_STREET].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_FAX_NUMBER] != null)
            {
                message.HomeFax = item.ExtendedProperties[MapiPropertyTag.PR_HOME_FAX_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_HOME_TELEPHONE_NUMBER] != null)
            {
                message.HomePhone = item.ExtendedProperties[MapiPropertyTag.PR_HOME_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_INITIALS] != null)
            {
                message.Initials = item.ExtendedProperties[MapiPropertyTag.PR_INITIALS].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_ISDN_NUMBER] != null)
            {
                message.Isdn = item.ExtendedProperties[MapiPropertyTag.PR_ISDN_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_MANAGER_NAME] != null)
            {
                message.ManagerName = item.ExtendedProperties[MapiPropertyTag.PR_MANAGER_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_MIDDLE_NAME] != null)
            {
                message.MiddleName = item.ExtendedProperties[MapiPropertyTag.PR_MIDDLE_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_NICKNAME] != null)
            {
                message.Nickname = item.ExtendedProperties[MapiPropertyTag.PR_NICKNAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_OFFICE_LOCATION] != null)
            {
                message.OfficeLocation = item.ExtendedProperties[MapiPropertyTag.PR_OFFICE_LOCATION].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_CITY] != null)
            {
                // The other address components are copied the same way as the home ones,
                // independently of the composite OtherAddress property.
                message.OtherAddressCity = item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_CITY].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_COUNTRY] != null)
            {
                message.OtherAddressCountry = item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_COUNTRY].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_POSTAL_CODE] != null)
            {
                message.OtherAddressPostalCode = item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_POSTAL_CODE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_STATE_OR_PROVINCE] != null)
            {
                message.OtherAddressState = item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_STATE_OR_PROVINCE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_STREET] != null)
            {
                message.OtherAddressStreet = item.ExtendedProperties[MapiPropertyTag.PR_OTHER_ADDRESS_STREET].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_OTHER_TELEPHONE_NUMBER] != null)
            {
                message.OtherPhone = item.ExtendedProperties[MapiPropertyTag.PR_OTHER_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_PAGER_TELEPHONE_NUMBER] != null)
            {
                message.Pager = item.ExtendedProperties[MapiPropertyTag.PR_PAGER_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_POSTAL_ADDRESS] != null)
            {
                message.PostalAddress = item.ExtendedProperties[MapiPropertyTag.PR_POSTAL_ADDRESS].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_COUNTRY] != null)
            {
                // The business address components are copied individually. The composite
                // BusinessAddress is read from its own named property later.
                message.BusinessAddressCountry = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_COUNTRY].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_CITY] != null)
            {
                message.BusinessAddressCity = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_CITY].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_POSTAL_CODE] != null)
            {
                message.BusinessAddressPostalCode = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_POSTAL_CODE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_POST_OFFICE_BOX] != null)
            {
                message.BusinessAddressPostOfficeBox = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_POST_OFFICE_BOX].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_STATE_OR_PROVINCE] != null)
            {
                message.BusinessAddressState = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_STATE_OR_PROVINCE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_STREET] != null)
            {
                message.BusinessAddressStreet = item.ExtendedProperties[MapiPropertyTag.PR_BUSINESS_ADDRESS_STREET].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_PRIMARY_FAX_NUMBER] != null)
            {
                // The primary fax and primary phone are separate tags, not chosen from the other
                // numbers.
                message.PrimaryFax = item.ExtendedProperties[MapiPropertyTag.PR_PRIMARY_FAX_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_PRIMARY_TELEPHONE_NUMBER] != null)
            {
                message.PrimaryPhone = item.ExtendedProperties[MapiPropertyTag.PR_PRIMARY_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_PROFESSION] != null)
            {
                message.Profession = item.ExtendedProperties[MapiPropertyTag.PR_PROFESSION].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_RADIO_TELEPHONE_NUMBER] != null)
            {
                message.RadioPhone = item.ExtendedProperties[MapiPropertyTag.PR_RADIO_TELEPHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SPOUSE_NAME] != null)
            {
                message.SpouseName = item.ExtendedProperties[MapiPropertyTag.PR_SPOUSE_NAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_SURNAME] != null)
            {
                message.Surname = item.ExtendedProperties[MapiPropertyTag.PR_SURNAME].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_TELEX_NUMBER] != null)
            {
                message.Telex = item.ExtendedProperties[MapiPropertyTag.PR_TELEX_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_TITLE] != null)
            {
                message.Title = item.ExtendedProperties[MapiPropertyTag.PR_TITLE].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_TTYTDD_PHONE_NUMBER] != null)
            {
                message.TtyTddPhone = item.ExtendedProperties[MapiPropertyTag.PR_TTYTDD_PHONE_NUMBER].Value;
            }

            if (item.ExtendedProperties[MapiPropertyTag.PR_WEDDING_ANNIVERSARY] != null)
            {
                // The wedding anniversary is passed to Util.ParseDateTime once the tag is present.
                message.WeddingAnniversary = Util.ParseDateTime(item.ExtendedProperties[MapiPropertyTag.PR_WEDDING_ANNIVERSARY].Value);
            }

            if (item.ExtendedProperties[selectedMailingAddressProperty] != null)
            {
                // The selected mailing address maps "1", "2" and "3" to Home, Business and Other.
                // Any other value leaves SelectedMailingAddress unset.
                if (item.ExtendedProperties[selectedMailingAddressProperty].Value == "1")
                {
                    message.SelectedMailingAddress = Independentsoft.Msg.SelectedMailingAddress.Home;
                }
                else if (item.ExtendedProperties[selectedMailingAddressProperty].Value == "2")
                {
                    message.SelectedMailingAddress = Independentsoft.Msg.SelectedMailingAddress.Business;
                }
                else if (item.ExtendedProperties[selectedMailingAddressProperty].Value == "3")
                {
                    message.SelectedMailingAddress = Independentsoft.Msg.SelectedMailingAddress.Other;
                }
            }

            if (item.ExtendedProperties[contactHasPictureProperty] != null)
            {
                // ContactHasPicture is read with Boolean.Parse.
                message.ContactHasPicture = Boolean.Parse(item.ExtendedProperties[contactHasPictureProperty].Value);
            }

            if (item.ExtendedProperties[fileAsProperty] != null)
            {
                // FileAs, the instant messenger address and the free/busy address are copied as
                // plain strings.
                message.FileAs = item.ExtendedProperties[fileAsProperty].Value;
            }

            if (item.ExtendedProperties[instantMessengerAddressProperty] != null)
            {
                message.InstantMessengerAddress = item.ExtendedProperties[instantMessengerAddressProperty].Value;
            }

            if (item.ExtendedProperties[internetFreeBusyAddressProperty] != null)
            {
                message.InternetFreeBusyAddress = item.ExtendedProperties[internetFreeBusyAddressProperty].Value;
            }

            if (item.ExtendedProperties[businessAddressProperty] != null)
            {
                // The three composite address strings are copied as returned. Nothing here checks
                // them against the component fields filled from the standard tags.
                message.BusinessAddress = item.ExtendedProperties[businessAddressProperty].Value;
            }

            if (item.ExtendedProperties[homeAddressProperty] != null)
            {
                message.HomeAddress = item.ExtendedProperties[homeAddressProperty].Value;
            }

            if (item.ExtendedProperties[otherAddressProperty] != null)
            {
                message.OtherAddress = item.ExtendedProperties[otherAddressProperty].Value;
            }

            if (item.ExtendedProperties[email1AddressProperty] != null)
            {
                // Each e-mail slot is filled field by field. A slot can end up with an address but
                // no display name or type when only some of its properties came back.
                message.Email1Address = item.ExtendedProperties[email1AddressProperty].Value;
            }

            if (item.ExtendedProperties[email2AddressProperty] != null)
            {
                message.Email2Address = item.ExtendedProperties[email2AddressProperty].Value;
            }

            if (item.ExtendedProperties[email3AddressProperty] != null)
            {
                message.Email3Address = item.ExtendedProperties[email3AddressProperty].Value;
            }

            if (item.ExtendedProperties[email1DisplayNameProperty] != null)
            {
                message.Email1DisplayName = item.ExtendedProperties[email1DisplayNameProperty].Value;
            }

            if (item.ExtendedProperties[email2DisplayNameProperty] != null)
            {
                message.Email2DisplayName = item.ExtendedProperties[email2DisplayNameProperty].Value;
            }

            if (item.ExtendedProperties[email3DisplayNameProperty] != null)
            {
                message.Email3DisplayName = item.ExtendedProperties[email3DisplayNameProperty].Value;
            }

            if (item.ExtendedProperties[email1DisplayAsProperty] != null)
            {
                message.Email1DisplayAs = item.ExtendedProperties[email1DisplayAsProperty].Value;
            }

            if (item.ExtendedProperties[email2DisplayAsProperty] != null)
            {
                message.Email2DisplayAs = item.ExtendedProperties[email2DisplayAsProperty].Value;
            }

            if (item.ExtendedProperties[email3DisplayAsProperty] != null)
            {
                message.Email3DisplayAs = item.ExtendedProperties[email3DisplayAsProperty].Value;
            }

            if (item.ExtendedProperties[email1TypeProperty] != null)
            {
                message.Email1Type = item.ExtendedProperties[email1TypeProperty].Value;
            }

            if (item.ExtendedProperties[email2TypeProperty] != null)
            {
                message.Email2Type = item.ExtendedProperties[email2TypeProperty].Value;
            }

            if (item.ExtendedProperties[email3TypeProperty] != null)
            {
                message.Email3Type = item.ExtendedProperties[email3TypeProperty].Value;
            }

            if (item.ExtendedProperties[email1EntryIdProperty] != null && item.ExtendedProperties[email1EntryIdProperty].Value != null && item.ExtendedProperties[email1EntryIdProperty].Value.Length > 0)
            {
                // The e-mail entry ids are decoded from base64 only when non-empty, one per slot.
                message.Email1EntryId = Convert.FromBase64String(item.ExtendedProperties[email1EntryIdProperty].Value);
            }

            if (item.ExtendedProperties[email2EntryIdProperty] != null && item.ExtendedProperties[email2EntryIdProperty].Value != null && item.ExtendedProperties[email2EntryIdProperty].Value.Length > 0)
            {
                message.Email2EntryId = Convert.FromBase64String(item.ExtendedProperties[email2EntryIdProperty].Value);
            }

            if (item.ExtendedProperties[email3EntryIdProperty] != null && item.ExtendedProperties[email3EntryIdProperty].Value != null && item.ExtendedProperties[email3EntryIdProperty].Value.Length > 0)
            {
                message.Email3EntryId = Convert.FromBase64String(item.ExtendedProperties[email3EntryIdProperty].Value);
            }

            // Every caller path whose property and Value came back becomes one Msg extended
            // property, in list order. The identity and the value conversion depend on the path's
            // runtime type. A path that is none of the four recognised types is skipped without
            // error.
            for (int i = 0; i < customPropertyPaths.Count; i++)
            {
                if (item.ExtendedProperties[customPropertyPaths[i]] != null && item.ExtendedProperties[customPropertyPaths[i]].Value != null)
                {
                    if (customPropertyPaths[i] is PropertyId)
                    {
                        // For a PropertyId, the numeric id is kept, the standard set is turned
                        // into GUID bytes by Util.ConvertStandardPropertySetToByteArray, and the
                        // MAPI type is mapped to the Msg type.
                        PropertyId property = (PropertyId)customPropertyPaths[i];
                        Independentsoft.Msg.ExtendedPropertyId extendedPropertyId = new Independentsoft.Msg.ExtendedPropertyId();
                        extendedPropertyId.Id = property.Id;
                        extendedPropertyId.Guid = Util.ConvertStandardPropertySetToByteArray(property.Set);
                        extendedPropertyId.Type = Util.ConvertMapiPropertyTypeToMsgPropertyType(property.Type);

                        // The value conversion is chosen from the declared MAPI type. These
                        // Convert methods use the current culture, unlike the invariant parse used
                        // for PercentComplete.
                        if (property.Type == MapiPropertyType.Boolean)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            // Convert.ToBoolean accepts "True" or "False" in any letter case, and
                            // any other text throws FormatException.
                            bool propertyValue = Convert.ToBoolean(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Short)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            // Convert.ToInt16 throws OverflowException for text outside -32768 to
                            // 32767; for example, "40000" fails.
                            short propertyValue = Convert.ToInt16(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Integer)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            // Convert.ToInt32 parses the text as a 32-bit integer. "3000000000" is
                            // out of range and throws OverflowException.
                            int propertyValue = Convert.ToInt32(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Long)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            // Convert.ToInt64 parses the text as a 64-bit integer.
                            long propertyValue = Convert.ToInt64(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Float || property.Type == MapiPropertyType.Double)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            // Float and Double both become a double, while extendedPropertyId.Type
                            // still comes from the declared type. Because parsing follows the
                            // current culture, "1.5" reads as 1.5 under an invariant or English
                            // culture but differently where the comma is the decimal separator.
                            double propertyValue = Convert.ToDouble(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.SystemTime || property.Type == MapiPropertyType.Time)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            // The time types use Convert.ToDateTime with the current culture, not
                            // the Util.ParseDateTime used for the built-in dates above.
                            DateTime propertyValue = Convert.ToDateTime(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else
                        {
                            // Every other type, strings and binary included, is stored as the
                            // returned text. Binary values therefore stay as base64 text here
                            // instead of being decoded to bytes.
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, value);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                    }
                    else if (customPropertyPaths[i] is CustomPropertyId)
                    {
                        // For a CustomPropertyId, the set is a GUID string. new System.Guid throws
                        // FormatException if the string is not a valid GUID. ToByteArray reverses
                        // the byte order of the first three groups; for example,
                        // "00112233-4455-6677-8899-aabbccddeeff" becomes 33 22 11 00 55 44 77 66
                        // 88 99 aa bb cc dd ee ff.
                        CustomPropertyId property = (CustomPropertyId)customPropertyPaths[i];
                        Independentsoft.Msg.ExtendedPropertyId extendedPropertyId = new Independentsoft.Msg.ExtendedPropertyId();
                        extendedPropertyId.Id = property.Id;
                        extendedPropertyId.Guid = new System.Guid(property.Set).ToByteArray();
                        extendedPropertyId.Type = Util.ConvertMapiPropertyTypeToMsgPropertyType(property.Type);

                        // The conversion chain is identical to the PropertyId branch, including
                        // its culture rules and overflow behaviour.
                        if (property.Type == MapiPropertyType.Boolean)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            bool propertyValue = Convert.ToBoolean(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Short)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            short propertyValue = Convert.ToInt16(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Integer)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            int propertyValue = Convert.ToInt32(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Long)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            long propertyValue = Convert.ToInt64(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Float || property.Type == MapiPropertyType.Double)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            double propertyValue = Convert.ToDouble(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.SystemTime || property.Type == MapiPropertyType.Time)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            DateTime propertyValue = Convert.ToDateTime(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyId, value);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                    }
                    else if (customPropertyPaths[i] is PropertyName)
                    {
                        // A PropertyName is identified by a string name instead of a numeric id.
                        // It uses ExtendedPropertyName, with the standard set converted by the
                        // same Util helper as PropertyId.
                        PropertyName property = (PropertyName)customPropertyPaths[i];
                        Independentsoft.Msg.ExtendedPropertyName extendedPropertyName = new Independentsoft.Msg.ExtendedPropertyName();
                        extendedPropertyName.Name = property.Name;
                        extendedPropertyName.Guid = Util.ConvertStandardPropertySetToByteArray(property.Set);
                        extendedPropertyName.Type = Util.ConvertMapiPropertyTypeToMsgPropertyType(property.Type);

                        // Values convert exactly as in the id-based branches; only the identity
                        // object passed to ExtendedProperty differs.
                        if (property.Type == MapiPropertyType.Boolean)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            bool propertyValue = Convert.ToBoolean(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Short)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            short propertyValue = Convert.ToInt16(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Integer)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            int propertyValue = Convert.ToInt32(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Long)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            long propertyValue = Convert.ToInt64(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Float || property.Type == MapiPropertyType.Double)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            double propertyValue = Convert.ToDouble(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.SystemTime || property.Type == MapiPropertyType.Time)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            DateTime propertyValue = Convert.ToDateTime(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, value);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                    }
                    else if (customPropertyPaths[i] is CustomPropertyName)
                    {
                        // A CustomPropertyName combines a string name with a GUID string set. The
                        // set is converted with System.Guid, as for CustomPropertyId, and an
                        // invalid string throws FormatException.
                        CustomPropertyName property = (CustomPropertyName)customPropertyPaths[i];
                        Independentsoft.Msg.ExtendedPropertyName extendedPropertyName = new Independentsoft.Msg.ExtendedPropertyName();
                        extendedPropertyName.Name = property.Name;
                        extendedPropertyName.Guid = new System.Guid(property.Set).ToByteArray();
                        extendedPropertyName.Type = Util.ConvertMapiPropertyTypeToMsgPropertyType(property.Type);

                        // This is the same type-driven conversion again. A Boolean property
                        // returned as "1" throws here, as in the other three branches.
                        if (property.Type == MapiPropertyType.Boolean)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            bool propertyValue = Convert.ToBoolean(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Short)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            short propertyValue = Convert.ToInt16(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Integer)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            int propertyValue = Convert.ToInt32(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Long)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            long propertyValue = Convert.ToInt64(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.Float || property.Type == MapiPropertyType.Double)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            double propertyValue = Convert.ToDouble(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else if (property.Type == MapiPropertyType.SystemTime || property.Type == MapiPropertyType.Time)
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            DateTime propertyValue = Convert.ToDateTime(value);

                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, propertyValue);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                        else
                        {
                            string value = item.ExtendedProperties[customPropertyPaths[i]].Value;
                            Independentsoft.Msg.ExtendedProperty extendedProperty = new Independentsoft.Msg.ExtendedProperty(extendedPropertyName, value);
                            message.ExtendedProperties.Add(extendedProperty);
                        }
                    }
                }
            }

            // Recipients depend on MessageClass having already been set above, so this block must
            // stay after that reader. The comparison is exact and case-sensitive: an item with
            // class "IPM.Note" that is a Message gets recipients, while one with "IPM.StickyNote"
            // does not. If PR_MESSAGE_CLASS was not returned, MessageClass keeps its default and
            // the test goes by the item's type alone.
            if (message.MessageClass != "IPM.Activity" && message.MessageClass != "IPM.StickyNote" && item is Independentsoft.Exchange.Message)
            {
                // A second request fetches the typed message to get its recipient lists. The To,
                // Cc and Bcc lists are read without null checks, so GetMessage must return them
                // non-null.
                Independentsoft.Exchange.Message outlookMessage = GetMessage(item.ItemId);

                // Recipients are appended in order: every To entry, then every Cc, then every Bcc.
                // Each gets the address type "SMTP", whatever its original routing.
                for (int i = 0; i < outlookMessage.ToRecipients.Count; i++)
                {
                    var xmlToRecipient = outlookMessage.ToRecipients[i];
                    var msgToRecipient = new Independentsoft.Msg.Recipient();
                    msgToRecipient.DisplayName = xmlToRecipient.Name;
                    msgToRecipient.AddressType = "SMTP";
                    msgToRecipient.RecipientType = Independentsoft.Msg.RecipientType.To;
                    msgToRecipient.EmailAddress = xmlToRecipient.EmailAddress;
                    // The recipient entry id is built from the e-mail address by
                    // Util.CreateRecipientEntryId, not read from the server.
                    msgToRecipient.EntryId = Util.CreateRecipientEntryId(xmlToRecipient.EmailAddress);

                    message.Recipients.Add(msgToRecipient);
                }

                // Cc recipients are built the same way as To recipients, with RecipientType.Cc.
                for (int i = 0; i < outlookMessage.CcRecipients.Count; i++)
                {
                    var xmlCcRecipient = outlookMessage.CcRecipients[i];
                    var msgCcRecipient = new Independentsoft.Msg.Recipient();
                    msgCcRecipient.DisplayName = xmlCcRecipient.Name;
                    msgCcRecipient.AddressType = "SMTP";
                    msgCcRecipient.RecipientType = Independentsoft.Msg.RecipientType.Cc;
                    msgCcRecipient.EmailAddress = xmlCcRecipient.EmailAddress;
                    msgCcRecipient.EntryId = Util.CreateRecipientEntryId(xmlCcRecipient.EmailAddress);
                    message.Recipients.Add(msgCcRecipient);
                }

                // Bcc recipients are built the same way, with RecipientType.Bcc.
                for (int i = 0; i < outlookMessage.BccRecipients.Count; i++)
                {
                    var xmlBccRecipient = outlookMessage.BccRecipients[i];
                    var msgBccRecipient = new Independentsoft.Msg.Recipient();
                    msgBccRecipient.DisplayName = xmlBccRecipient.Name;
                    msgBccRecipient.AddressType = "SMTP";
                    msgBccRecipient.RecipientType = Independentsoft.Msg.RecipientType.Bcc;
                    msgBccRecipient.EmailAddress = xmlBccRecipient.EmailAddress;
                    msgBccRecipient.EntryId = Util.CreateRecipientEntryId(xmlBccRecipient.EmailAddress);
                    message.Recipients.Add(msgBccRecipient);
                }
            }
            else if (item is Independentsoft.Exchange.Appointment)
            {
                // For an appointment, attendees are fetched with GetAppointment and mapped by
                // role: required attendees become To, optional attendees become Cc, and resources
                // become Bcc.
                Independentsoft.Exchange.Appointment appointment = GetAppointment(item.ItemId);
                for (int i = 0; i < appointment.RequiredAttendees.Count; i++)
                {
                    Attendee attendee = appointment.RequiredAttendees[i];
                    // A null attendee, or one without a mailbox, is skipped without error. The
                    // other attendees in the list are still added.
                    if (attendee != null && attendee.Mailbox != null)
                    {
                        var xmlToRecipient = attendee.Mailbox;
                        var msgToRecipient = new Independentsoft.Msg.Recipient();
                        msgToRecipient.DisplayName = xmlToRecipient.Name;
                        msgToRecipient.AddressType = "SMTP";
                        msgToRecipient.RecipientType = Independentsoft.Msg.RecipientType.To;
                        msgToRecipient.EmailAddress = xmlToRecipient.EmailAddress;
                        msgToRecipient.EntryId = Util.CreateRecipientEntryId(xmlToRecipient.EmailAddress);

                        message.Recipients.Add(msgToRecipient);
                    }
                }

                for (int i = 0; i < appointment.OptionalAttendees.Count; i++)
                {
                    Attendee attendee = appointment.OptionalAttendees[i];
                    if (attendee != null && attendee.Mailbox != null)
                    {
                        var xmlCcRecipient = attendee.Mailbox;
                        var msgCcRecipient = new Independentsoft.Msg.Recipient();
                        msgCcRecipient.DisplayName = xmlCcRecipient.Name;
                        msgCcRecipient.AddressType = "SMTP";
                        msgCcRecipient.RecipientType = Independentsoft.Msg.RecipientType.Cc;
                        msgCcRecipient.EmailAddress = xmlCcRecipient.EmailAddress;
                        msgCcRecipient.EntryId = Util.CreateRecipientEntryId(xmlCcRecipient.EmailAddress);
                        message.Recipients.Add(msgCcRecipient);
                    }
                }

                // Resources map to Bcc recipients and go through the same null filtering as the
                // other attendee lists.
                for (int i = 0; i < appointment.Resources.Count; i++)
                {
                    Attendee attendee = appointment.Resources[i];
                    if (attendee != null && attendee.Mailbox != null)
                    {
                        var xmlBccRecipient = attendee.Mailbox;
                        var msgBccRecipient = new Independentsoft.Msg.Recipient();
                        msgBccRecipient.DisplayName = xmlBccRecipient.Name;
                        msgBccRecipient.AddressType = "SMTP";
                        msgBccRecipient.RecipientType = Independentsoft.Msg.RecipientType.Bcc;
                        msgBccRecipient.EmailAddress = xmlBccRecipient.EmailAddress;
                        msgBccRecipient.EntryId = Util.CreateRecipientEntryId(xmlBccRecipient.EmailAddress);
                        message.Recipients.Add(msgBccRecipient);
                    }
                }
            }

            // The attachment list came from the first GetItem call. When it is null or empty,
            // HasAttachment keeps its default and no extra request is made.
            if (item.Attachments != null && item.Attachments.Count > 0)
            {
                message.HasAttachment = true;
                IList<AttachmentInfo> attachmentInfos = item.Attachments;
                // A single GetAttachments call loads all listed attachments with the shape built
                // from true. The results are processed in the order returned.
                AttachmentShape attachmentShape = new AttachmentShape(true);
                IList<Attachment> attachments = GetAttachments(attachmentInfos, attachmentShape);

                for (int i = 0; i < attachments.Count; i++)
                {
                    // A file attachment keeps its raw content bytes, and its Name fills
                    // DisplayName, FileName and LongFileName alike.
                    if (attachments[i] is FileAttachment)
                    {
                        FileAttachment fileAttachment = (FileAttachment)attachments[i];
                        Independentsoft.Msg.Attachment attachment = new Independentsoft.Msg.Attachment();
                        attachment.Data = fileAttachment.Content;
                        attachment.DisplayName = fileAttachment.Name;
                        attachment.FileName = fileAttachment.Name;
                        attachment.LongFileName = fileAttachment.Name;
                        attachment.ContentId = fileAttachment.ContentId;
                        attachment.ContentLocation = fileAttachment.ContentLocation;
                        // The attachment's ContentType is stored as the Msg MimeTag. ContentId and
                        // ContentLocation are copied unchanged.
                        attachment.MimeTag = fileAttachment.ContentType;
                        message.Attachments.Add(attachment);
                    }
                    else
                    {
                        // Every attachment that is not a FileAttachment is handled as an
                        // ItemAttachment and stored as an .eml file built from its MIME content.
                        ItemAttachment itemAttachment = (ItemAttachment)attachments[i];

                        // An item attachment without an item or MIME content is skipped.
                        // HasAttachment stays true even when every attachment ends up skipped this
                        // way.
                        if (itemAttachment != null && itemAttachment.Item != null && itemAttachment.Item.MimeContent != null)
                        {
                            // The MIME text is encoded with UTF-8 unless the content names a
                            // character set. Encoding.GetEncoding throws ArgumentException for a
                            // name it does not know.
                            Encoding encoding = Encoding.UTF8;
                            if (itemAttachment.Item.MimeContent.CharacterSet != null)
                            {
                                encoding = Encoding.GetEncoding(itemAttachment.Item.MimeContent.CharacterSet);
                            }

                            // When the MIME content has no text, data stays null and no attachment
                            // is added for this entry.
                            byte[] data = null;
                            if (itemAttachment.Item.MimeContent.Text != null)
                            {
                                data = encoding.GetBytes(itemAttachment.Item.MimeContent.Text);
                            }

                            if (data != null)
                            {
                                // The file name is the attachment name plus ".eml", with every "/"
                                // replaced by a space. For example, "Q1/Q2 report" becomes "Q1 Q2
                                // report.eml".
                                string fileName = itemAttachment.Name + ".eml";
                                fileName = fileName.Replace("/", " ");

                                Independentsoft.Msg.Attachment attachment = new Independentsoft.Msg.Attachment();
                                attachment.Data = data;
                                // DisplayName keeps the original name, with any "/" and without
                                // the ".eml" suffix. Only FileName and LongFileName use the
                                // adjusted form.
                                attachment.DisplayName = itemAttachment.Name;
                                attachment.FileName = fileName;
                                attachment.LongFileName = fileName;
                                attachment.ContentId = itemAttachment.ContentId;
                                attachment.ContentLocation = itemAttachment.ContentLocation;
                                attachment.MimeTag = itemAttachment.ContentType;
                                message.Attachments.Add(attachment);
                            }
                        }
                    }
                }
            }

            // The message is returned fully populated; saving it or streaming it out is left to
            // the caller.
            return message;
        }
	}
}
