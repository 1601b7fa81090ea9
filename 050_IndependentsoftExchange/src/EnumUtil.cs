/*
 * Converts enum values used by this library to and from the exact text tokens exchanged with the
 * server, plus one numeric bitmask. Most enums here have a pair of static overloads with the same
 * name: one takes a string and returns the enum, the other takes the enum and returns the string.
 * The methods share no state, so they can be called in any order and from any thread. String
 * matching uses C#'s == operator, which is ordinal and case-sensitive. No method throws on an
 * unknown or null string; each chain ends in an else that returns a fixed default. That default is
 * what a caller gets for any unrecognised value.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    internal partial class EnumUtil
    {
        /// <summary>
        /// Writes a ContainmentComparison as its token through a linear chain of equality tests.
        /// Each of the eight named members maps to a token spelled exactly like the member name.
        /// </summary>
        internal static string ParseContainmentComparison(ContainmentComparison comparison)
        {
	        if (comparison == ContainmentComparison.Exact)
	        {
		        return "Exact";
	        }
	        else if (comparison == ContainmentComparison.IgnoreCase)
	        {
		        return "IgnoreCase";
	        }
	        else if (comparison == ContainmentComparison.IgnoreCaseAndNonSpacingCharacters)
	        {
		        return "IgnoreCaseAndNonSpacingCharacters";
	        }
	        else if (comparison == ContainmentComparison.IgnoreNonSpacingCharacters)
	        {
		        return "IgnoreNonSpacingCharacters";
	        }
	        else if (comparison == ContainmentComparison.Loose)
	        {
		        return "Loose";
	        }
	        else if (comparison == ContainmentComparison.LooseAndIgnoreCase)
	        {
		        return "LooseAndIgnoreCase";
	        }
	        else if (comparison == ContainmentComparison.LooseAndIgnoreCaseAndIgnoreNonSpace)
	        {
		        return "LooseAndIgnoreCaseAndIgnoreNonSpace";
	        }
	        else if (comparison == ContainmentComparison.LooseAndIgnoreNonSpace)
	        {
		        return "LooseAndIgnoreNonSpace";
	        }
	        else
	        {
		        // Any value not matched above lands here, including a ContainmentComparison.None
		        // member if one exists or a numeric value cast to the enum. The caller cannot tell
		        // these cases apart from the result.
		        return "None";
	        }
        }

        /// <summary>
        /// Reads a search item kind token. Matching is case-sensitive, so "email" or "EMAIL" falls
        /// through to the final default rather than to Email.
        /// </summary>
        internal static SearchItemKind ParseSearchItemKind(string kind)
        {
	        if (kind == "Email")
	        {
		        return SearchItemKind.Email;
	        }
	        else if (kind == "Meetings")
	        {
		        return SearchItemKind.Meetings;
	        }
	        else if (kind == "Tasks")
	        {
		        return SearchItemKind.Tasks;
	        }
	        else if (kind == "Notes")
	        {
		        return SearchItemKind.Notes;
	        }
	        else if (kind == "Docs")
	        {
		        return SearchItemKind.Docs;
	        }
	        else if (kind == "Journals")
	        {
		        return SearchItemKind.Journals;
	        }
	        else if (kind == "Contacts")
	        {
		        return SearchItemKind.Contacts;
	        }
	        else if (kind == "Im")
	        {
		        // The token "Im" differs in case from the member name IM, so the literal must stay
		        // as written.
		        return SearchItemKind.IM;
	        }
	        else if (kind == "Voicemail")
	        {
		        // The token is "Voicemail" with a lowercase m, while the member is VoiceMail.
		        return SearchItemKind.VoiceMail;
	        }
	        else if (kind == "Faxes")
	        {
		        return SearchItemKind.Faxes;
	        }
	        else if (kind == "Posts")
	        {
		        return SearchItemKind.Posts;
	        }
	        else
	        {
		        // There is no explicit "Rssfeeds" test: RssFeeds is reached only through this
		        // fallback. Null, empty and misspelled tokens therefore also come back as
		        // RssFeeds. The "Rssfeeds" written by the reverse overload round-trips only
		        // because of this fallback.
		        return SearchItemKind.RssFeeds;
	        }
        }

        /// <summary>
        /// Writes a SearchItemKind as its token, using the same spellings the string overload above
        /// accepts, so the two stay in step.
        /// </summary>
        internal static string ParseSearchItemKind(SearchItemKind kind)
        {
	        if (kind == SearchItemKind.Email)
	        {
		        return "Email";
	        }
	        else if (kind == SearchItemKind.Meetings)
	        {
		        return "Meetings";
	        }
	        else if (kind == SearchItemKind.Tasks)
	        {
		        return "Tasks";
	        }
	        else if (kind == SearchItemKind.Notes)
	        {
		        return "Notes";
	        }
	        else if (kind == SearchItemKind.Docs)
	        {
		        return "Docs";
	        }
	        else if (kind == SearchItemKind.Journals)
	        {
		        return "Journals";
	        }
	        else if (kind == SearchItemKind.Contacts)
	        {
		        return "Contacts";
	        }
	        else if (kind == SearchItemKind.IM)
	        {
		        return "Im";
	        }
	        else if (kind == SearchItemKind.VoiceMail)
	        {
		        return "Voicemail";
	        }
	        else if (kind == SearchItemKind.Faxes)
	        {
		        return "Faxes";
	        }
	        else if (kind == SearchItemKind.Posts)
	        {
		        return "Posts";
	        }
	        else
	        {
		        // RssFeeds and any unlisted value are written as "Rssfeeds", with a lowercase f.
		        // The parser has no case for that token and maps it back to RssFeeds only through
		        // its else branch.
		        return "Rssfeeds";
	        }
        }
        
        /// <summary>
        /// Reads a containment mode token. Five tokens are recognised by exact, case-sensitive
        /// match.
        /// </summary>
        internal static ContainmentMode ParseContainmentMode(string mode)
        {
	        if (mode == "ExactPhrase")
	        {
		        return ContainmentMode.ExactPhrase;
	        }
	        else if (mode == "FullString")
	        {
		        return ContainmentMode.FullString;
	        }
	        else if (mode == "Prefixed")
	        {
		        return ContainmentMode.Prefixed;
	        }
	        else if (mode == "PrefixOnWords")
	        {
		        return ContainmentMode.PrefixOnWords;
	        }
	        else if (mode == "Substring")
	        {
		        return ContainmentMode.Substring;
	        }
	        else
	        {
		        // Null, empty and unknown tokens all map to None, so a bad token reads as if no
		        // mode had been given.
		        return ContainmentMode.None;
	        }
        }

        /// <summary>
        /// Writes a ContainmentMode. None and any unlisted value become "None", which the string
        /// overload then maps back to None through its fallback.
        /// </summary>
        internal static string ParseContainmentMode(ContainmentMode mode)
        {
	        if (mode == ContainmentMode.ExactPhrase)
	        {
		        return "ExactPhrase";
	        }
	        else if (mode == ContainmentMode.FullString)
	        {
		        return "FullString";
	        }
	        else if (mode == ContainmentMode.Prefixed)
	        {
		        return "Prefixed";
	        }
	        else if (mode == ContainmentMode.PrefixOnWords)
	        {
		        return "PrefixOnWords";
	        }
	        else if (mode == ContainmentMode.Substring)
	        {
		        return "Substring";
	        }
	        else
	        {
		        return "None";
	        }
        }

        /// <summary>
        /// Priority travels as a signed number in text form: "-1" for Low, "0" for Normal and "1"
        /// for High. The match is on the exact string, so "+1", " 1" or "01" are not treated as
        /// numbers and fall through to None.
        /// </summary>
        internal static Priority ParsePriority(string priority)
        {
	        if (priority == "-1")
	        {
		        return Priority.Low;
	        }
	        else if (priority == "1")
	        {
		        return Priority.High;
	        }
	        else if (priority == "0")
	        {
		        return Priority.Normal;
	        }
	        else
	        {
		        // Reached for null and for any other text, such as "2". It is the only way this
		        // overload returns None.
		        return Priority.None;
	        }
        }

        /// <summary>
        /// Writes Priority as its numeric token. Only Low and High are tested explicitly; every
        /// other value goes to the else branch.
        /// </summary>
        internal static string ParsePriority(Priority priority)
        {
	        if (priority == Priority.Low)
	        {
		        return "-1";
	        }
	        else if (priority == Priority.High)
	        {
		        return "1";
	        }
	        else
	        {
		        // Normal and None both produce "0". A None value written here therefore reads back
		        // as Normal, not None.
		        return "0";
	        }
        }

        /// <summary>
        /// Keyboard shortcuts travel as a number that is one less than the function key: "1" is
        /// Ctrl+F2 and "11" is Ctrl+F12. For example, "4" selects CtrlF5.
        /// </summary>
        internal static KeyboardShortcut ParseKeyboardShortcut(string shortcut)
        {
	        if (shortcut == "1")
	        {
		        return KeyboardShortcut.CtrlF2;
	        }
	        else if (shortcut == "2")
	        {
		        return KeyboardShortcut.CtrlF3;
	        }
	        else if (shortcut == "3")
	        {
		        return KeyboardShortcut.CtrlF4;
	        }
	        else if (shortcut == "4")
	        {
		        return KeyboardShortcut.CtrlF5;
	        }
	        else if (shortcut == "5")
	        {
		        return KeyboardShortcut.CtrlF6;
	        }
	        else if (shortcut == "6")
	        {
		        return KeyboardShortcut.CtrlF7;
	        }
	        else if (shortcut == "7")
	        {
		        return KeyboardShortcut.CtrlF8;
	        }
	        else if (shortcut == "8")
	        {
		        return KeyboardShortcut.CtrlF9;
	        }
	        else if (shortcut == "9")
	        {
		        return KeyboardShortcut.CtrlF10;
	        }
	        else if (shortcut == "10")
	        {
		        return KeyboardShortcut.CtrlF11;
	        }
	        else if (shortcut == "11")
	        {
		        return KeyboardShortcut.CtrlF12;
	        }
	        else
	        {
		        // "0", "12", null and any non-numeric text all yield None. Ctrl+F1 has no token
		        // here.
		        return KeyboardShortcut.None;
	        }
        }

        /// <summary>
        /// Inverse of the overload above with the same off-by-one mapping: CtrlF5 becomes "4" and
        /// CtrlF12 becomes "11".
        /// </summary>
        internal static string ParseKeyboardShortcut(KeyboardShortcut shortcut)
        {
	        if (shortcut == KeyboardShortcut.CtrlF2)
	        {
		        return "1";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF3)
	        {
		        return "2";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF4)
	        {
		        return "3";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF5)
	        {
		        return "4";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF6)
	        {
		        return "5";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF7)
	        {
		        return "6";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF8)
	        {
		        return "7";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF9)
	        {
		        return "8";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF10)
	        {
		        return "9";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF11)
	        {
		        return "10";
	        }
	        else if (shortcut == KeyboardShortcut.CtrlF12)
	        {
		        return "11";
	        }
	        else
	        {
		        // None and any unlisted value are written as "0". The parser maps "0" back to None
		        // through its fallback, so None round-trips.
		        return "0";
	        }
        }

        /// <summary>
        /// Reads a delete type token. Three tokens are recognised, each spelled exactly like its
        /// enum member.
        /// </summary>
        internal static DeleteType ParseDeleteType(string type)
        {
	        if (type == "SoftDelete")
	        {
		        return DeleteType.SoftDelete;
	        }
	        else if (type == "MoveToDeletedItems")
	        {
		        return DeleteType.MoveToDeletedItems;
	        }
	        else if (type == "HardDelete")
	        {
		        return DeleteType.HardDelete;
	        }
	        else
	        {
		        // Null and unknown tokens become None, so a caller should check for None before
		        // acting on the result.
		        return DeleteType.None;
	        }
        }

        /// <summary>
        /// Writes a DeleteType. None and unlisted values become "None", which the parser returns to
        /// None through its fallback.
        /// </summary>
        internal static string ParseDeleteType(DeleteType type)
        {
	        if (type == DeleteType.SoftDelete)
	        {
		        return "SoftDelete";
	        }
	        else if (type == DeleteType.MoveToDeletedItems)
	        {
		        return "MoveToDeletedItems";
	        }
	        else if (type == DeleteType.HardDelete)
	        {
		        return "HardDelete";
	        }
	        else
	        {
		        return "None";
	        }
        }
        
        /// <summary>
        /// Reads a retention action token by exact, case-sensitive comparison against six
        /// spellings.
        /// </summary>
        internal static RetentionAction ParseRetentionAction(string action)
        {
	        if (action == "MoveToDeletedItems")
	        {
		        return RetentionAction.MoveToDeletedItems;
	        }
	        else if (action == "MoveToFolder")
	        {
		        return RetentionAction.MoveToFolder;
	        }
	        else if (action == "DeleteAndAllowRecovery")
	        {
		        return RetentionAction.DeleteAndAllowRecovery;
	        }
	        else if (action == "PermanentlyDelete")
	        {
		        return RetentionAction.PermanentlyDelete;
	        }
	        else if (action == "MarkAsPastRetentionLimit")
	        {
		        return RetentionAction.MarkAsPastRetentionLimit;
	        }
	        else if (action == "MoveToArchive")
	        {
		        return RetentionAction.MoveToArchive;
	        }
	        else
	        {
		        // Unmatched input, including null, yields None.
		        return RetentionAction.None;
	        }
        }

        /// <summary>
        /// Writes a RetentionAction using the same six spellings the string overload accepts. Both
        /// chains must be edited together if a member is added.
        /// </summary>
        internal static string ParseRetentionAction(RetentionAction action)
        {
	        if (action == RetentionAction.MoveToDeletedItems)
	        {
		        return "MoveToDeletedItems";
	        }
	        else if (action == RetentionAction.MoveToFolder)
	        {
		        return "MoveToFolder";
	        }
	        else if (action == RetentionAction.DeleteAndAllowRecovery)
	        {
		        return "DeleteAndAllowRecovery";
	        }
	        else if (action == RetentionAction.PermanentlyDelete)
	        {
		        return "PermanentlyDelete";
	        }
	        else if (action == RetentionAction.MarkAsPastRetentionLimit)
	        {
		        return "MarkAsPastRetentionLimit";
	        }
	        else if (action == RetentionAction.MoveToArchive)
	        {
		        return "MoveToArchive";
	        }
	        else
	        {
		        // None and any value not listed above are written as "None".
		        return "None";
	        }
        }

        /// <summary>
        /// Writes an ElcFolderType through eighteen explicit tests. The value All has no test of
        /// its own.
        /// </summary>
        internal static string ParseElcFolderType(ElcFolderType type)
        {
	        if (type == ElcFolderType.Calendar)
	        {
		        return "Calendar";
	        }
	        else if (type == ElcFolderType.Contacts)
	        {
		        return "Contacts";
	        }
	        else if (type == ElcFolderType.ConversationHistory)
	        {
		        return "ConversationHistory";
	        }
	        else if (type == ElcFolderType.DeletedItems)
	        {
		        return "DeletedItems";
	        }
	        else if (type == ElcFolderType.Drafts)
	        {
		        return "Drafts";
	        }
	        else if (type == ElcFolderType.Inbox)
	        {
		        return "Inbox";
	        }
	        else if (type == ElcFolderType.Journal)
	        {
		        return "Journal";
	        }
	        else if (type == ElcFolderType.JunkEmail)
	        {
		        return "JunkEmail";
	        }
	        else if (type == ElcFolderType.ManagedCustomFolder)
	        {
		        return "ManagedCustomFolder";
	        }
	        else if (type == ElcFolderType.NonIpmRoot)
	        {
		        return "NonIpmRoot";
	        }
	        else if (type == ElcFolderType.Notes)
	        {
		        return "Notes";
	        }
	        else if (type == ElcFolderType.Outbox)
	        {
		        return "Outbox";
	        }
	        else if (type == ElcFolderType.Personal)
	        {
		        return "Personal";
	        }
	        else if (type == ElcFolderType.RecoverableItems)
	        {
		        return "RecoverableItems";
	        }
	        else if (type == ElcFolderType.RssSubscriptions)
	        {
		        return "RssSubscriptions";
	        }
	        else if (type == ElcFolderType.SentItems)
	        {
		        return "SentItems";
	        }
	        else if (type == ElcFolderType.SyncIssues)
	        {
		        return "SyncIssues";
	        }
	        else if (type == ElcFolderType.Tasks)
	        {
		        return "Tasks";
	        }
	        else
	        {
		        // All, and any value missing from the chain above, is written as "All". A member
		        // added to the enum but not to this chain would silently become "All".
		        return "All";
	        }
        }

        /// <summary>
        /// Reads an ElcFolderType token using the same eighteen spellings as the overload above.
        /// </summary>
        internal static ElcFolderType ParseElcFolderType(string type)
        {
	        if (type == "Calendar")
	        {
		        return ElcFolderType.Calendar;
	        }
	        else if (type == "Contacts")
	        {
		        return ElcFolderType.Contacts;
	        }
	        else if (type == "ConversationHistory")
	        {
		        return ElcFolderType.ConversationHistory;
	        }
	        else if (type == "DeletedItems")
	        {
		        return ElcFolderType.DeletedItems;
	        }
	        else if (type == "Drafts")
	        {
		        return ElcFolderType.Drafts;
	        }
	        else if (type == "Inbox")
	        {
		        return ElcFolderType.Inbox;
	        }
	        else if (type == "Journal")
	        {
		        return ElcFolderType.Journal;
	        }
	        else if (type == "JunkEmail")
	        {
		        return ElcFolderType.JunkEmail;
	        }
	        else if (type == "ManagedCustomFolder")
	        {
		        return ElcFolderType.ManagedCustomFolder;
	        }
	        else if (type == "NonIpmRoot")
	        {
		        return ElcFolderType.NonIpmRoot;
	        }
	        else if (type == "Notes")
	        {
		        return ElcFolderType.Notes;
	        }
	        else if (type == "Outbox")
	        {
		        return ElcFolderType.Outbox;
	        }
	        else if (type == "Personal")
	        {
		        return ElcFolderType.Personal;
	        }
	        else if (type == "RecoverableItems")
	        {
		        return ElcFolderType.RecoverableItems;
	        }
	        else if (type == "RssSubscriptions")
	        {
		        return ElcFolderType.RssSubscriptions;
	        }
	        else if (type == "SentItems")
	        {
		        return ElcFolderType.SentItems;
	        }
	        else if (type == "SyncIssues")
	        {
		        return ElcFolderType.SyncIssues;
	        }
	        else if (type == "Tasks")
	        {
		        return ElcFolderType.Tasks;
	        }
	        else
	        {
		        // The token "All" has no explicit test and reaches All only through this fallback.
		        // Null and unknown tokens also become All, so an unrecognised folder type widens
		        // to every folder type rather than failing.
		        return ElcFolderType.All;
	        }
        }
        
        /// <summary>
        /// Writes a MailboxType. The two distribution list kinds use the short tokens "PrivateDL"
        /// and "PublicDL" instead of their member names.
        /// </summary>
        internal static string ParseMailboxType(MailboxType type)
        {
	        if (type == MailboxType.Contact)
	        {
		        return "Contact";
	        }
	        else if (type == MailboxType.Mailbox)
	        {
		        return "Mailbox";
	        }
	        else if (type == MailboxType.PrivateDistributionList)
	        {
		        return "PrivateDL";
	        }
	        else if (type == MailboxType.PublicDistributionList)
	        {
		        return "PublicDL";
	        }
	        else if (type == MailboxType.PublicFolder)
	        {
		        return "PublicFolder";
	        }
	        else if (type == MailboxType.OneOff)
	        {
		        return "OneOff";
	        }
	        else
	        {
		        // None and any unlisted value are written as "Unknown".
		        return "Unknown";
	        }
        }

        /// <summary>
        /// Reads a MailboxType token, expecting the short "PrivateDL" and "PublicDL" spellings for
        /// distribution lists.
        /// </summary>
        internal static MailboxType ParseMailboxType(string type)
        {
	        if (type == "Contact")
	        {
		        return MailboxType.Contact;
	        }
	        else if (type == "Mailbox")
	        {
		        return MailboxType.Mailbox;
	        }
	        else if (type == "PrivateDL")
	        {
		        return MailboxType.PrivateDistributionList;
	        }
	        else if (type == "PublicDL")
	        {
		        return MailboxType.PublicDistributionList;
	        }
	        else if (type == "PublicFolder")
	        {
		        return MailboxType.PublicFolder;
	        }
	        else if (type == "OneOff")
	        {
		        return MailboxType.OneOff;
	        }
	        else
	        {
		        // "Unknown" has no case of its own and lands here with null and every other token.
		        // None written by the overload above becomes "Unknown" and reads back as None, so
		        // it round-trips.
		        return MailboxType.None;
	        }
        }

        /// <summary>
        /// Expands a message flags bitmask into a list of enum values. Each known bit is tested on
        /// its own with a mask-and-compare, so several flags can be present at once.
        /// </summary>
        internal static IList<MessageFlag> ParseMessageFlag(uint flags)
        {
	        // A new list is built on every call. A zero mask returns an empty list, never null.
	        IList<MessageFlag> messageFlags = new List<MessageFlag>();
	        // Items are added in the order these tests appear, not in bit order. For example, 81
	        // (64 + 16 + 1) yields Associated, HasAttachment, Read, in that order.
	        if ((flags & 64u) == 64u)
	        {
		        messageFlags.Add(MessageFlag.Associated);
	        }
	        if ((flags & 32u) == 32u)
	        {
		        messageFlags.Add(MessageFlag.FromMe);
	        }
	        if ((flags & 16u) == 16u)
	        {
		        messageFlags.Add(MessageFlag.HasAttachment);
	        }
	        if ((flags & 512u) == 512u)
	        {
		        messageFlags.Add(MessageFlag.NonReadReportPending);
	        }
	        if ((flags & 8192u) == 8192u)
	        {
		        messageFlags.Add(MessageFlag.OriginInternet);
	        }
	        if ((flags & 32768u) == 32768u)
	        {
		        messageFlags.Add(MessageFlag.OriginMiscExternal);
	        }
	        if ((flags & 4096u) == 4096u)
	        {
		        messageFlags.Add(MessageFlag.OriginX400);
	        }
	        // Bit 1 (Read) is tested after the higher origin bits, so it appears near the end of
	        // the list even though it is the lowest bit.
	        if ((flags & 1u) == 1u)
	        {
		        messageFlags.Add(MessageFlag.Read);
	        }
	        if ((flags & 128u) == 128u)
	        {
		        messageFlags.Add(MessageFlag.Resend);
	        }
	        if ((flags & 256u) == 256u)
	        {
		        messageFlags.Add(MessageFlag.ReadReportPending);
	        }
	        if ((flags & 4u) == 4u)
	        {
		        messageFlags.Add(MessageFlag.Submit);
	        }
	        if ((flags & 2u) == 2u)
	        {
		        messageFlags.Add(MessageFlag.Unmodified);
	        }
	        if ((flags & 8u) == 8u)
	        {
		        // Bit 8 is the last test, so Unsent, when present, is always the final item.
		        messageFlags.Add(MessageFlag.Unsent);
	        }

	        // The bits 1024, 2048 and 16384, and any bit above 32768, have no test and are
	        // dropped. Decoding and re-encoding a mask can therefore lose those bits.
	        return messageFlags;
        }

        /// <summary>
        /// Packs a list of flags back into the bitmask, using the same bit values as the decoder
        /// above. Reading flags.Count means a null list raises a NullReferenceException.
        /// </summary>
        internal static uint ParseMessageFlag(IList<MessageFlag> flags)
        {
            // Starts from zero, so an empty list encodes to 0, which the decoder turns back into
            // an empty list.
            uint flag = 0;

            for (int i = 0; i < flags.Count; i++)
            {
	            MessageFlag messageFlag = flags[i];

	            // Values are summed with +=, not combined with |. A flag listed twice adds its bit
	            // twice: Read, Read gives 2, which the decoder reports as Unmodified.
	            if (messageFlag == MessageFlag.Associated)
	            {
		            flag += 64u;
	            }
	            else if (messageFlag == MessageFlag.FromMe)
	            {
		            flag += 32u;
	            }
	            else if (messageFlag == MessageFlag.HasAttachment)
	            {
		            flag += 16u;
	            }
	            else if (messageFlag == MessageFlag.NonReadReportPending)
	            {
		            flag += 512u;
	            }
	            else if (messageFlag == MessageFlag.OriginInternet)
	            {
		            flag += 8192u;
	            }
	            else if (messageFlag == MessageFlag.OriginMiscExternal)
	            {
		            flag += 32768u;
	            }
	            else if (messageFlag == MessageFlag.OriginX400)
	            {
		            flag += 4096u;
	            }
	            else if (messageFlag == MessageFlag.Read)
	            {
		            flag += 1u;
	            }
	            else if (messageFlag == MessageFlag.Resend)
	            {
		            flag += 128u;
	            }
	            else if (messageFlag == MessageFlag.ReadReportPending)
	            {
		            flag += 256u;
	            }
	            else if (messageFlag == MessageFlag.Submit)
	            {
		            flag += 4u;
	            }
	            else if (messageFlag == MessageFlag.Unmodified)
	            {
		            flag += 2u;
	            }
	            else if (messageFlag == MessageFlag.Unsent)
	            {
		            flag += 8u;
	            }
            }

            // Thirteen distinct flags at most sum to 46079. Enum values without a branch add
            // nothing.
            return flag;
        }
        
        /// <summary>
        /// Writes a DisableReason. Three named reasons map to their own spellings.
        /// </summary>
        internal static string ParseDisableReason(DisableReason reason)
        {
	        if (reason == DisableReason.MobileClientPerformance)
	        {
		        return "MobileClientPerformance";
	        }
	        else if (reason == DisableReason.OutlookClientPerformance)
	        {
		        return "OutlookClientPerformance";
	        }
	        else if (reason == DisableReason.OWAClientPerformance)
	        {
		        return "OWAClientPerformance";
	        }
	        else
	        {
		        // None and any unlisted value are written as "NoReason", not "None".
		        return "NoReason";
	        }
        }

        /// <summary>
        /// Reads a DisableReason token with exact, case-sensitive matches.
        /// </summary>
        internal static DisableReason ParseDisableReason(string reason)
        {
	        if (reason == "MobileClientPerformance")
	        {
		        return DisableReason.MobileClientPerformance;
	        }
	        else if (reason == "OutlookClientPerformance")
	        {
		        return DisableReason.OutlookClientPerformance;
	        }
	        else if (reason == "OWAClientPerformance")
	        {
		        return DisableReason.OWAClientPerformance;
	        }
	        else
	        {
		        // "NoReason" has no explicit test and reaches None through this fallback, together
		        // with null and unknown tokens. None therefore round-trips through "NoReason".
		        return DisableReason.None;
	        }
        }

        /// <summary>
        /// Writes a ContactDataShapeType. The Id member uses the token "IdOnly".
        /// </summary>
        internal static string ParseContactDataShapeType(ContactDataShapeType type)
        {
	        if (type == ContactDataShapeType.Id)
	        {
		        return "IdOnly";
	        }
	        else if (type == ContactDataShapeType.Default)
	        {
		        return "Default";
	        }
	        else if (type == ContactDataShapeType.AllProperties)
	        {
		        return "AllProperties";
	        }
	        else
	        {
		        // None and unlisted values become "None", which the string overload returns to
		        // None only through its fallback.
		        return "None";
	        }
        }

        /// <summary>
        /// Reads a contact shape token, expecting "IdOnly" for Id.
        /// </summary>
        internal static ContactDataShapeType ParseContactDataShapeType(string type)
        {
	        if (type == "IdOnly")
	        {
		        return ContactDataShapeType.Id;
	        }
	        else if (type == "Default")
	        {
		        return ContactDataShapeType.Default;
	        }
	        else if (type == "AllProperties")
	        {
		        return ContactDataShapeType.AllProperties;
	        }
	        else
	        {
		        // Unrecognised and null tokens yield None, unlike ParseShapeType, which falls back
		        // to AllProperties.
		        return ContactDataShapeType.None;
	        }
        }

        /// <summary>
        /// Writes a ShapeType, mapping Id to "IdOnly" as in the contact variant above.
        /// </summary>
        internal static string ParseShapeType(ShapeType type)
        {
	        if (type == ShapeType.Id)
	        {
		        return "IdOnly";
	        }
	        else if (type == ShapeType.Default)
	        {
		        return "Default";
	        }
	        else
	        {
		        // Every value other than Id and Default is written as "AllProperties". A ShapeType
		        // without its own branch would be sent as a request for all properties.
		        return "AllProperties";
	        }
        }

        /// <summary>
        /// Reads a ShapeType token. This overload has no None result.
        /// </summary>
        internal static ShapeType ParseShapeType(string type)
        {
	        if (type == "IdOnly")
	        {
		        return ShapeType.Id;
	        }
	        else if (type == "Default")
	        {
		        return ShapeType.Default;
	        }
	        else
	        {
		        // Null, unknown and the literal "AllProperties" all map to AllProperties here.
		        return ShapeType.AllProperties;
	        }
        }

	    /// <summary>
	    /// Only the exact token "Ascending" gives Ascending. "ascending", null and any other text
	    /// give Descending.
	    /// </summary>
	    internal static SortDirection ParseSortDirection(string direction)
	    {
		    if (direction == "Ascending")
		    {
			    return SortDirection.Ascending;
		    }
		    else
		    {
			    return SortDirection.Descending;
		    }
	    }

	    /// <summary>
	    /// Anything other than Ascending is written as "Descending".
	    /// </summary>
	    internal static string ParseSortDirection(SortDirection direction)
	    {
		    if (direction == SortDirection.Ascending)
		    {
			    return "Ascending";
		    }
		    else
		    {
			    return "Descending";
		    }
	    }

        /// <summary>
        /// Reads a response class. Only "Success" and "Warning" are tested, so any other token,
        /// including null, counts as Error.
        /// </summary>
        internal static ResponseClass ParseResponseClass(string response)
        {
	        if (response == "Success")
	        {
		        return ResponseClass.Success;
	        }
	        else if (response == "Warning")
	        {
		        return ResponseClass.Warning;
	        }
	        else
	        {
		        // Because this is the fallback, a class missing or misspelled in a response is
		        // treated as a failure, not a success.
		        return ResponseClass.Error;
	        }
        }

        /// <summary>
        /// Writes a ResponseClass. Error and any unlisted value become "Error".
        /// </summary>
        internal static string ParseResponseClass(ResponseClass response)
        {
	        if (response == ResponseClass.Success)
	        {
		        return "Success";
	        }
	        else if (response == ResponseClass.Warning)
	        {
		        return "Warning";
	        }
	        else
	        {
		        return "Error";
	        }
        }

        /// <summary>
        /// Writes a rule validation error code through a linear chain. Each member's token matches
        /// its name exactly.
        /// </summary>
        internal static string ParseRuleValidationErrorCode(RuleValidationErrorCode code)
        {
	        if (code == RuleValidationErrorCode.ADOperationFailure)
	        {
		        return "ADOperationFailure";
	        }
	        else if (code == RuleValidationErrorCode.ConnectedAccountNotFound)
	        {
		        return "ConnectedAccountNotFound";
	        }
	        else if (code == RuleValidationErrorCode.CreateWithRuleId)
	        {
		        return "CreateWithRuleId";
	        }
	        else if (code == RuleValidationErrorCode.EmptyValueFound)
	        {
		        return "EmptyValueFound";
	        }
	        else if (code == RuleValidationErrorCode.DuplicatedPriority)
	        {
		        return "DuplicatedPriority";
	        }
	        else if (code == RuleValidationErrorCode.DuplicatedOperationOnTheSameRule)
	        {
		        return "DuplicatedOperationOnTheSameRule";
	        }
	        else if (code == RuleValidationErrorCode.FolderDoesNotExist)
	        {
		        return "FolderDoesNotExist";
	        }
	        else if (code == RuleValidationErrorCode.InvalidAddress)
	        {
		        return "InvalidAddress";
	        }
	        else if (code == RuleValidationErrorCode.InvalidDateRange)
	        {
		        return "InvalidDateRange";
	        }
	        else if (code == RuleValidationErrorCode.InvalidFolderId)
	        {
		        return "InvalidFolderId";
	        }
	        else if (code == RuleValidationErrorCode.InvalidSizeRange)
	        {
		        return "InvalidSizeRange";
	        }
	        else if (code == RuleValidationErrorCode.InvalidValue)
	        {
		        return "InvalidValue";
	        }
	        else if (code == RuleValidationErrorCode.MessageClassificationNotFound)
	        {
		        return "MessageClassificationNotFound";
	        }
	        else if (code == RuleValidationErrorCode.MissingAction)
	        {
		        return "MissingAction";
	        }
	        else if (code == RuleValidationErrorCode.MissingParameter)
	        {
		        return "MissingParameter";
	        }
	        else if (code == RuleValidationErrorCode.MissingRangeValue)
	        {
		        return "MissingRangeValue";
	        }
	        else if (code == RuleValidationErrorCode.NotSettable)
	        {
		        return "NotSettable";
	        }
	        else if (code == RuleValidationErrorCode.RecipientDoesNotExist)
	        {
		        return "RecipientDoesNotExist";
	        }
	        else if (code == RuleValidationErrorCode.RuleNotFound)
	        {
		        return "RuleNotFound";
	        }
	        else if (code == RuleValidationErrorCode.SizeLessThanZero)
	        {
		        return "SizeLessThanZero";
	        }
	        else if (code == RuleValidationErrorCode.StringValueTooBig)
	        {
		        return "StringValueTooBig";
	        }
	        else if (code == RuleValidationErrorCode.UnsupportedAddress)
	        {
		        return "UnsupportedAddress";
	        }
	        else if (code == RuleValidationErrorCode.UnexpectedError)
	        {
		        return "UnexpectedError";
	        }
	        else
	        {
		        // UnsupportedRule has no test of its own. It and any code missing from the chain
		        // are written as "UnsupportedRule".
		        return "UnsupportedRule";
	        }
        }

        /// <summary>
        /// Reads a rule validation error code using the same spellings as the overload above. The
        /// two chains must be kept in step.
        /// </summary>
        internal static RuleValidationErrorCode ParseRuleValidationErrorCode(string code)
        {
	        if (code == "ADOperationFailure")
	        {
		        return RuleValidationErrorCode.ADOperationFailure;
	        }
	        else if (code == "ConnectedAccountNotFound")
	        {
		        return RuleValidationErrorCode.ConnectedAccountNotFound;
	        }
	        else if (code == "CreateWithRuleId")
	        {
		        return RuleValidationErrorCode.CreateWithRuleId;
	        }
	        else if (code == "EmptyValueFound")
	        {
		        return RuleValidationErrorCode.EmptyValueFound;
	        }
	        else if (code == "DuplicatedPriority")
	        {
		        return RuleValidationErrorCode.DuplicatedPriority;
	        }
	        else if (code == "DuplicatedOperationOnTheSameRule")
	        {
		        return RuleValidationErrorCode.DuplicatedOperationOnTheSameRule;
	        }
	        else if (code == "FolderDoesNotExist")
	        {
		        return RuleValidationErrorCode.FolderDoesNotExist;
	        }
	        else if (code == "InvalidAddress")
	        {
		        return RuleValidationErrorCode.InvalidAddress;
	        }
	        else if (code == "InvalidDateRange")
	        {
		        return RuleValidationErrorCode.InvalidDateRange;
	        }
	        else if (code == "InvalidFolderId")
	        {
		        return RuleValidationErrorCode.InvalidFolderId;
	        }
	        else if (code == "InvalidSizeRange")
	        {
		        return RuleValidationErrorCode.InvalidSizeRange;
	        }
	        else if (code == "InvalidValue")
	        {
		        return RuleValidationErrorCode.InvalidValue;
	        }
	        else if (code == "MessageClassificationNotFound")
	        {
		        return RuleValidationErrorCode.MessageClassificationNotFound;
	        }
	        else if (code == "MissingAction")
	        {
		        return RuleValidationErrorCode.MissingAction;
	        }
	        else if (code == "MissingParameter")
	        {
		        return RuleValidationErrorCode.MissingParameter;
	        }
	        else if (code == "MissingRangeValue")
	        {
		        return RuleValidationErrorCode.MissingRangeValue;
	        }
	        else if (code == "NotSettable")
	        {
		        return RuleValidationErrorCode.NotSettable;
	        }
	        else if (code == "RecipientDoesNotExist")
	        {
		        return RuleValidationErrorCode.RecipientDoesNotExist;
	        }
	        else if (code == "RuleNotFound")
	        {
		        return RuleValidationErrorCode.RuleNotFound;
	        }
	        else if (code == "SizeLessThanZero")
	        {
		        return RuleValidationErrorCode.SizeLessThanZero;
	        }
	        else if (code == "StringValueTooBig")
	        {
		        return RuleValidationErrorCode.StringValueTooBig;
	        }
	        else if (code == "UnsupportedAddress")
	        {
		        return RuleValidationErrorCode.UnsupportedAddress;
	        }
	        else if (code == "UnexpectedError")
	        {
		        return RuleValidationErrorCode.UnexpectedError;
	        }
	        else
	        {
		        // Null, empty and unknown codes all become UnsupportedRule. A new server code not
		        // listed here is reported as UnsupportedRule rather than raising an error.
		        return RuleValidationErrorCode.UnsupportedRule;
	        }
        }
    }
}
