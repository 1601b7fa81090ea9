/*
 * Converts between a user-configuration dictionary and a flat set of typed option fields, in both
 * directions. The internal constructor hands the configuration to Parse, which scans every entry
 * once and copies the first value of each recognised key into its field: text as is, numbers
 * through int.Parse, and flags only when the text is exactly "true". GetUserConfigurationEntries
 * goes the other way, building a fresh list of key/value entries from the current field values in
 * a fixed order. Callers may change any field through the public properties between these two
 * steps. The write side keeps its own rules for which values appear: flags always, text only when
 * non-empty, numbers only when positive, with one exception.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// A new instance from the public constructor has null strings, zero numbers and false flags.
    /// GetUserConfigurationEntries on such an instance returns 17 entries: the 16 flags, each
    /// written as "false", plus newitemnotify written as "0". Every other setting is left out.
    /// </summary>
    public class OwaOptions
    {
        /// <summary>
        /// Read from and written to the "timeFormat" key, which has a capital F. Parse matches keys
        /// with case-sensitive ordinal string equality, so the casing must stay exactly as written
        /// in both places or the round trip breaks.
        /// </summary>
        private string timeFormat;
        /// <summary>
        /// Set by Parse only when the stored value is exactly "true". GetUserConfigurationEntries
        /// always writes it back, as "true" or "false".
        /// </summary>
        private bool showWeekNumbers;
        /// <summary>
        /// Plain-text signature. A null or zero-length value is left out of the output entirely
        /// rather than written as an empty string.
        /// </summary>
        private string signatureText;
        private string signatureHtml;
        private string timeZone;
        /// <summary>
        /// Written only when greater than zero, so 0 (the default) and negative values never reach
        /// the output list.
        /// </summary>
        private int firstWeekOfYear;
        private bool enableReminders;
        private bool enableReminderSound;
        /// <summary>
        /// Like the other string settings, this is copied through without any check on its format.
        /// </summary>
        private string dateFormat;
        /// <summary>
        /// Stored as given by int.Parse on read. On write, only values above zero are emitted.
        /// </summary>
        private int hourIncrement;
        /// <summary>
        /// Its key, "IsOptimizedForAccessibility", uses Pascal casing, unlike most keys here. Parse
        /// compares keys by exact case, so a stored key spelled in lower case is silently ignored.
        /// </summary>
        private bool isOptimizedForAccessibility;
        private int weekStartDay;
        /// <summary>
        /// Its key is "FormatBarState" in Pascal casing. The value is only copied and never
        /// interpreted.
        /// </summary>
        private int formatBarState;
        private bool showTreeInListView;
        /// <summary>
        /// An integer copied from and to the dictionary. Zero and negative values are dropped on
        /// write.
        /// </summary>
        private int markAsReadDelayTime;
        private int nextSelection;
        private int spellingDictionaryLanguage;
        /// <summary>
        /// Its key is "ConversationSortOrder", in Pascal casing, on both the read and the write
        /// side.
        /// </summary>
        private int conversationSortOrder;
        private bool checkNameInContactsFirst;
        private bool spellingCheckBeforeSend;
        private int readReceipt;
        /// <summary>
        /// Its key is "themeStorageId", in camel casing. The value is kept as an opaque string and
        /// emitted only when non-empty.
        /// </summary>
        private string themeStorageId;
        private bool spellingIgnoreUpperCase;
        private bool emptyDeletedItemsOnLogoff;
        private int previewMarkAsRead;
        private bool autoAddSignature;
        private bool autoAddSignatureOnReply;
        private bool alwaysShowFrom;
        /// <summary>
        /// Its key is "HideDeletedItems", in Pascal casing. Like every flag here it is always
        /// emitted, so even a false value produces an entry.
        /// </summary>
        private bool hideDeletedItems;
        private int sendAsItemsCopiedTo;
        private bool spellingIgnoreMixedDigits;
        private bool alwaysShowBcc;
        private int sendOnBehalfOfCopiedTo;
        private bool isQuicklinksBarVisible;
        private int composeMarkup;
        /// <summary>
        /// This is the only numeric setting emitted when zero: GetUserConfigurationEntries writes
        /// it for any value of 0 or more. A fresh or unparsed instance therefore still writes
        /// newitemnotify as "0".
        /// </summary>
        private int newItemNotify;
        /// <summary>
        /// Stored under the "composefontname" key, not "fontname". The three neighbouring font
        /// fields follow the same "compose" prefix on both the read and the write side.
        /// </summary>
        private string fontName;
        private string fontColor;
        private int fontSize;
        /// <summary>
        /// Copied verbatim as an integer. It is written only when above zero, so clearing every
        /// flag bit to 0 removes the entry from the output instead of writing "0".
        /// </summary>
        private int fontFlags;

        /// <summary>
        /// Leaves every field at its type default. The result is ready for callers to fill through
        /// the properties before calling GetUserConfigurationEntries.
        /// </summary>
        public OwaOptions()
        {

        }

        /// <summary>
        /// Any exception from Parse escapes this constructor, so the caller gets no instance at
        /// all. That covers a non-numeric or out-of-range number, and a null configuration, which
        /// would fail when Entries is read.
        /// </summary>
        internal OwaOptions(UserConfiguration userConfiguration)
        {
            // Parse is called only here, on an instance whose fields still hold their defaults.
            // That is why the flag branches only ever set true and never need to reset a field to
            // false.
            Parse(userConfiguration);
        }

        /// <summary>
        /// Maps each entry to at most one field through a chain of else-if tests on the entry's
        /// first key value. Unknown keys fall through every branch and are ignored, and so do
        /// entries whose key has no values. The type tags on keys and values are never looked at,
        /// only their string contents. For example, a key "weekstartday" with value "1" sets
        /// weekStartDay to 1, while a key "WeekStartDay" matches nothing.
        /// </summary>
        private void Parse(UserConfiguration userConfiguration)
        {
            // Entries are processed in collection order. When a key appears twice, a string or
            // number setting takes the later value. A flag that one occurrence has set to true
            // stays true even if a later occurrence says "false".
            foreach (UserConfigurationDictionaryEntry entry in userConfiguration.Entries)
            {
                // Each branch repeats the Count > 0 guard before indexing, so an entry whose key
                // list is empty never indexes position 0 and simply matches no branch. Only the
                // first key value is compared, and any further key values are ignored.
                if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "timeFormat")
                {
                    // An entry whose value list is empty leaves the field untouched, so timeFormat
                    // stays null. Extra values beyond the first are never read.
                    if (entry.Value.Values.Count > 0)
                    {
                        // The string is copied as it is, with no trimming. A stored empty string
                        // therefore becomes an empty field, which GetUserConfigurationEntries then
                        // omits.
                        timeFormat = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "showweeknumbers")
                {
                    // The comparison is exact and case-sensitive: "true" sets the flag, while
                    // "True", "1" or "false" leave it at its default false. A stored "True"
                    // therefore reads as false and is later written back as "false".
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        showWeekNumbers = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "signaturetext")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // Line breaks or markup inside the text are kept verbatim, since nothing
                        // here inspects the value.
                        signatureText = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "signaturehtml")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        signatureHtml = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "timezone")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        timeZone = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "firstweekofyear")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // int.Parse uses the current culture and accepts surrounding whitespace
                        // and a leading sign. Text such as "abc" throws FormatException, and
                        // "2147483648", one above Int32.MaxValue, throws OverflowException. Either
                        // exception ends parsing and escapes the constructor.
                        firstWeekOfYear = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "enablereminders")
                {
                    // Same exact "true" test as the other flags. A missing entry and an entry
                    // holding "false" both end up as false.
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        enableReminders = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "enableremindersound")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        enableReminderSound = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "dateformat")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        dateFormat = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "hourincrement")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // A value such as " 2 " parses to 2 because of the whitespace tolerance. A
                        // value of "0" parses fine but is then dropped on write by the
                        // greater-than-zero rule.
                        hourIncrement = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "IsOptimizedForAccessibility")
                {
                    // This branch is reached only when the key is spelled exactly
                    // "IsOptimizedForAccessibility".
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        isOptimizedForAccessibility = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "weekstartday")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // A stored "0" is read as 0, which matches the default.
                        // GetUserConfigurationEntries then omits the key, so a round trip turns an
                        // explicit zero into an absent entry.
                        weekStartDay = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "FormatBarState")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // Reached only for the Pascal-cased "FormatBarState". The number is copied
                        // without any range check.
                        formatBarState = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "ShowTreeInListView")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        showTreeInListView = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "markasreaddelaytime")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // A negative value such as "-5" parses to -5 but is not written back,
                        // because the write side requires a value above zero.
                        markAsReadDelayTime = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "nextselection")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        nextSelection = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "spellingdictionarylanguage")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // The language number is taken as a plain integer with no lookup or
                        // validation.
                        spellingDictionaryLanguage = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "ConversationSortOrder")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // Matched only by the exact spelling "ConversationSortOrder".
                        conversationSortOrder = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "checknameincontactsfirst")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        // This sets only the flag. The written key "checknameincontactsfirst"
                        // matches this read key, so a round trip keeps it.
                        checkNameInContactsFirst = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "spellingcheckbeforesend")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        spellingCheckBeforeSend = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "themeStorageId")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // Matched only by "themeStorageId". The identifier is not parsed, so any
                        // string round-trips unchanged when it is non-empty.
                        themeStorageId = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "spellingignoreuppercase")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        spellingIgnoreUpperCase = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "emptydeleteditemsonlogoff")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        emptyDeletedItemsOnLogoff = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "previewmarkasread")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // The same int.Parse rules apply as for the other numbers, so a malformed
                        // value aborts the whole parse.
                        previewMarkAsRead = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "autoaddsignature")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        autoAddSignature = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "autoaddsignatureonreply")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        autoAddSignatureOnReply = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "alwaysshowfrom")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        alwaysShowFrom = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "HideDeletedItems")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        // The Pascal-cased "HideDeletedItems" key must match exactly, or the flag
                        // stays false.
                        hideDeletedItems = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "sendasitemscopiedto")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // A stored "0" comes back in as 0 and is then omitted on write, because
                        // this setting keeps the greater-than-zero rule.
                        sendAsItemsCopiedTo = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "spellingignoremixeddigits")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        spellingIgnoreMixedDigits = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "alwaysshowbcc")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        alwaysShowBcc = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "sendonbehalfofcopiedto")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // The number is copied without interpretation. Zero and negative values
                        // are not written back.
                        sendOnBehalfOfCopiedTo = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "isquicklinksbarvisible")
                {
                    if (entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
                    {
                        isQuicklinksBarVisible = true;
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "composemarkup")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // This value decides nothing here. It is copied in and, when positive,
                        // copied back out.
                        composeMarkup = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "newitemnotify")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // An absent key leaves 0, and that 0 is still written out as "0" because
                        // this setting alone uses a zero-or-more test on write.
                        newItemNotify = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "composefontname")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // The dictionary key carries the "compose" prefix while the field does
                        // not. Renaming either literal here or in GetUserConfigurationEntries
                        // would split the read and write sides.
                        fontName = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "composefontcolor")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        fontColor = entry.Value.Values[0];
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "composefontsize")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // A size of "0" parses but is then omitted on write. Only positive sizes
                        // round-trip.
                        fontSize = int.Parse(entry.Value.Values[0]);
                    }
                }
                else if (entry.Key.Values.Count > 0 && entry.Key.Values[0] == "composefontflags")
                {
                    if (entry.Value.Values.Count > 0)
                    {
                        // Parsed as a signed decimal integer. A hexadecimal form such as "0x10"
                        // throws FormatException, because int.Parse with default styles accepts no
                        // prefix.
                        fontFlags = int.Parse(entry.Value.Values[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new list on each call, appending entries in declaration order. Every key is a
        /// String-typed dictionary key. Values are String-typed for text, Boolean-typed with the
        /// text "true" or "false" for flags, and Integer32-typed with the number's ToString() form
        /// for integers. For example, with FirstWeekOfYear = 2, ShowWeekNumbers = true and
        /// everything else at its default, the list holds showweeknumbers "true", firstweekofyear
        /// "2" and the other 15 flags as "false", plus newitemnotify "0".
        /// </summary>
        internal IList<UserConfigurationDictionaryEntry> GetUserConfigurationEntries()
        {
            // A fresh list per call means callers may add to or remove from the result without
            // affecting later calls or this instance.
            IList<UserConfigurationDictionaryEntry> entries = new List<UserConfigurationDictionaryEntry>();

            // Both the null and the zero-length case are skipped, so text that was never set or
            // was cleared produces no entry instead of an empty one.
            if (timeFormat != null && timeFormat.Length > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "timeFormat");
                // The value is passed as given. Any escaping needed for transport is left to
                // whatever serialises these entries.
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, timeFormat);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // Flags have no "unset" state here: both branches add an entry, so the output always
            // contains all 16 flag keys.
            if (showWeekNumbers)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "showweeknumbers");
                // The Boolean type tag travels with the lower-case text "true". This is the same
                // text Parse requires, so a written true reads back as true.
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "showweeknumbers");
                // The false branch still emits the key, so the stored dictionary records false
                // explicitly rather than dropping the setting.
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (signatureText != null && signatureText.Length > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "signaturetext");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, signatureText);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (signatureHtml != null && signatureHtml.Length > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "signaturehtml");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, signatureHtml);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (timeZone != null && timeZone.Length > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "timezone");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, timeZone);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // The greater-than-zero rule means 0, the default, and negative values are omitted.
            // Zero cannot be written explicitly through this method.
            if (firstWeekOfYear > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "firstweekofyear");
                // ToString() uses the current culture. For the positive values this rule lets
                // through, it produces plain digits, such as "2" for 2, which int.Parse reads back
                // to 2.
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, firstWeekOfYear.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (enableReminders)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "enablereminders");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "enablereminders");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (enableReminderSound)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "enableremindersound");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "enableremindersound");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // The date format string is written only when it holds at least one character.
            if (dateFormat != null && dateFormat.Length > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "dateformat");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, dateFormat);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // With HourIncrement set to 30 the entry is written with the value "30". With 0 or -30
            // no hourincrement entry appears at all.
            if (hourIncrement > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "hourincrement");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, hourIncrement.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // The written key keeps the Pascal casing that Parse expects, so the flag survives a
            // round trip.
            if (isOptimizedForAccessibility)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "IsOptimizedForAccessibility");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "IsOptimizedForAccessibility");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // A week start day of 0 is indistinguishable from "not set" here and is left out of
            // the output.
            if (weekStartDay > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "weekstartday");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, weekStartDay.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (formatBarState > 0)
            {
                // Written with the same Pascal-cased key that Parse matches.
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "FormatBarState");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, formatBarState.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (showTreeInListView)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "ShowTreeInListView");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "ShowTreeInListView");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // Only a positive delay is emitted. A zero delay disappears from the output.
            if (markAsReadDelayTime > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "markasreaddelaytime");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, markAsReadDelayTime.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (nextSelection > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "nextselection");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, nextSelection.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (spellingDictionaryLanguage > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "spellingdictionarylanguage");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, spellingDictionaryLanguage.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (conversationSortOrder > 0)
            {
                // The key text must keep this exact casing to be matched again by Parse.
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "ConversationSortOrder");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, conversationSortOrder.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (checkNameInContactsFirst)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "checknameincontactsfirst");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "checknameincontactsfirst");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (spellingCheckBeforeSend)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "spellingcheckbeforesend");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "spellingcheckbeforesend");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // Omitted when null or empty, like the other text settings.
            if (themeStorageId != null && themeStorageId.Length > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "themeStorageId");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, themeStorageId);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (spellingIgnoreUpperCase)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "spellingignoreuppercase");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "spellingignoreuppercase");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (emptyDeletedItemsOnLogoff)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "emptydeleteditemsonlogoff");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "emptydeleteditemsonlogoff");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // The same greater-than-zero rule applies. Setting this to 0 removes the key from the
            // written list.
            if (previewMarkAsRead > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "previewmarkasread");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, previewMarkAsRead.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (autoAddSignature)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "autoaddsignature");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "autoaddsignature");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (autoAddSignatureOnReply)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "autoaddsignatureonreply");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "autoaddsignatureonreply");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (alwaysShowFrom)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "alwaysshowfrom");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "alwaysshowfrom");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // Always written, with the key casing that Parse requires on read.
            if (hideDeletedItems)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "HideDeletedItems");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "HideDeletedItems");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (sendAsItemsCopiedTo > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "sendasitemscopiedto");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, sendAsItemsCopiedTo.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (spellingIgnoreMixedDigits)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "spellingignoremixeddigits");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "spellingignoremixeddigits");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (alwaysShowBcc)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "alwaysshowbcc");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "alwaysshowbcc");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // Omitted unless positive, like most numeric settings.
            if (sendOnBehalfOfCopiedTo > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "sendonbehalfofcopiedto");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, sendOnBehalfOfCopiedTo.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // This is the last flag in the list; the output always contains all 16 flag entries
            // whatever their values.
            if (isQuicklinksBarVisible)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "isquicklinksbarvisible");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }
            else
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "isquicklinksbarvisible");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (composeMarkup > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "composemarkup");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, composeMarkup.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // Unlike every other numeric test in this method, this one is zero or more. A default
            // 0 is therefore written as "0", and only negative values are omitted.
            if (newItemNotify >= 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "newitemnotify");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, newItemNotify.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (fontName != null && fontName.Length > 0)
            {
                // The written key is "composefontname", matching the key Parse looks for, even
                // though the field and property are named without the prefix.
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "composefontname");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, fontName);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            if (fontColor != null && fontColor.Length > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "composefontcolor");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.String, fontColor);
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // A positive size such as 10 is written as "10". A size of 0 is omitted.
            if (fontSize > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "composefontsize");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, fontSize.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // Flags are written as a single decimal integer. No entry appears when no bits are
            // set, that is, when the value is 0.
            if (fontFlags > 0)
            {
                UserConfigurationDictionaryKey key = new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "composefontflags");
                UserConfigurationDictionaryValue value = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, fontFlags.ToString());
                UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(key, value);

                entries.Add(entry);
            }

            // The list reflects field values at the moment of the call. Later property changes do
            // not alter a list already returned.
            return entries;
        }

        /// <summary>
        /// Assigning null or an empty string here removes timeFormat from the next output of
        /// GetUserConfigurationEntries.
        /// </summary>
        public string TimeFormat
        {
            get { return timeFormat; }
            set { this.timeFormat = value; }
        }

        /// <summary>
        /// Whatever value is set here, GetUserConfigurationEntries writes a showweeknumbers entry.
        /// </summary>
        public bool ShowWeekNumbers
        {
            get { return showWeekNumbers; }
            set { this.showWeekNumbers = value; }
        }

        public string SignatureText
        {
            get { return signatureText; }
            set { this.signatureText = value; }
        }

        public string SignatureHtml
        {
            get { return signatureHtml; }
            set { this.signatureHtml = value; }
        }

        public string TimeZone
        {
            get { return timeZone; }
            set { this.timeZone = value; }
        }

        /// <summary>
        /// Only values above zero are written back. Setting 0 or a negative value makes the key
        /// vanish from the output.
        /// </summary>
        public int FirstWeekOfYear
        {
            get { return firstWeekOfYear; }
            set { this.firstWeekOfYear = value; }
        }

        public bool EnableReminders
        {
            get { return enableReminders; }
            set { this.enableReminders = value; }
        }

        public bool EnableReminderSound
        {
            get { return enableReminderSound; }
            set { this.enableReminderSound = value; }
        }

        public string DateFormat
        {
            get { return dateFormat; }
            set { this.dateFormat = value; }
        }

        /// <summary>
        /// The setter accepts any integer, but only positive values reach the written entries.
        /// </summary>
        public int HourIncrement
        {
            get { return hourIncrement; }
            set { this.hourIncrement = value; }
        }

        public bool IsOptimizedForAccessibility
        {
            get { return isOptimizedForAccessibility; }
            set { this.isOptimizedForAccessibility = value; }
        }

        /// <summary>
        /// No range check is made on set. A value such as 9 is written back unchanged as "9".
        /// </summary>
        public int WeekStartDay
        {
            get { return weekStartDay; }
            set { this.weekStartDay = value; }
        }

        public int FormatBarState
        {
            get { return formatBarState; }
            set { this.formatBarState = value; }
        }

        public bool ShowTreeInListView
        {
            get { return showTreeInListView; }
            set { this.showTreeInListView = value; }
        }

        public int MarkAsReadDelayTime
        {
            get { return markAsReadDelayTime; }
            set { this.markAsReadDelayTime = value; }
        }

        public int NextSelection
        {
            get { return nextSelection; }
            set { this.nextSelection = value; }
        }

        public int SpellingDictionaryLanguage
        {
            get { return spellingDictionaryLanguage; }
            set { this.spellingDictionaryLanguage = value; }
        }

        public int ConversationSortOrder
        {
            get { return conversationSortOrder; }
            set { this.conversationSortOrder = value; }
        }

        public bool CheckNameInContactsFirst
        {
            get { return checkNameInContactsFirst; }
            set { this.checkNameInContactsFirst = value; }
        }

        public bool SpellingCheckBeforeSend
        {
            get { return spellingCheckBeforeSend; }
            set { this.spellingCheckBeforeSend = value; }
        }

        public int ReadReceipt
        {
            get { return readReceipt; }
            set { this.readReceipt = value; }
        }

        /// <summary>
        /// Any non-empty string is accepted and later written verbatim.
        /// </summary>
        public string ThemeStorageId
        {
            get { return themeStorageId; }
            set { this.themeStorageId = value; }
        }

        public bool SpellingIgnoreUpperCase
        {
            get { return spellingIgnoreUpperCase; }
            set { this.spellingIgnoreUpperCase = value; }
        }

        public bool EmptyDeletedItemsOnLogoff
        {
            get { return emptyDeletedItemsOnLogoff; }
            set { this.emptyDeletedItemsOnLogoff = value; }
        }

        public int PreviewMarkAsRead
        {
            get { return previewMarkAsRead; }
            set { this.previewMarkAsRead = value; }
        }

        public bool AutoAddSignature
        {
            get { return autoAddSignature; }
            set { this.autoAddSignature = value; }
        }

        public bool AutoAddSignatureOnReply
        {
            get { return autoAddSignatureOnReply; }
            set { this.autoAddSignatureOnReply = value; }
        }

        public bool AlwaysShowFrom
        {
            get { return alwaysShowFrom; }
            set { this.alwaysShowFrom = value; }
        }

        public bool HideDeletedItems
        {
            get { return hideDeletedItems; }
            set { this.hideDeletedItems = value; }
        }

        public int SendAsItemsCopiedTo
        {
            get { return sendAsItemsCopiedTo; }
            set { this.sendAsItemsCopiedTo = value; }
        }

        public bool SpellingIgnoreMixedDigits
        {
            get { return spellingIgnoreMixedDigits; }
            set { this.spellingIgnoreMixedDigits = value; }
        }

        public bool AlwaysShowBcc
        {
            get { return alwaysShowBcc; }
            set { this.alwaysShowBcc = value; }
        }

        public int SendOnBehalfOfCopiedTo
        {
            get { return sendOnBehalfOfCopiedTo; }
            set { this.sendOnBehalfOfCopiedTo = value; }
        }

        public bool IsQuicklinksBarVisible
        {
            get { return isQuicklinksBarVisible; }
            set { this.isQuicklinksBarVisible = value; }
        }

        public int ComposeMarkup
        {
            get { return composeMarkup; }
            set { this.composeMarkup = value; }
        }

        /// <summary>
        /// Setting -1 suppresses the newitemnotify entry, and any value of 0 or more is written.
        /// </summary>
        public int NewItemNotify
        {
            get { return newItemNotify; }
            set { this.newItemNotify = value; }
        }

        /// <summary>
        /// Backs the "composefontname" key. Null or empty means no entry is written.
        /// </summary>
        public string FontName
        {
            get { return fontName; }
            set { this.fontName = value; }
        }

        public string FontColor
        {
            get { return fontColor; }
            set { this.fontColor = value; }
        }

        /// <summary>
        /// A positive size is written as an Integer32 entry, and zero or a negative size is left
        /// out.
        /// </summary>
        public int FontSize
        {
            get { return fontSize; }
            set { this.fontSize = value; }
        }

        /// <summary>
        /// The setter stores the raw integer. GetUserConfigurationEntries writes it only when it is
        /// above zero.
        /// </summary>
        public int FontFlags
        {
            get { return fontFlags; }
            set { this.fontFlags = value; }
        }
    }
}
