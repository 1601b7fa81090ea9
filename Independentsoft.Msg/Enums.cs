// The message enums (MAPI values where MAPI gives them).
namespace Independentsoft.Msg
{
    public enum Sensitivity { None = 0, Personal = 1, Private = 2, Confidential = 3 }
    public enum Importance { Low = 0, Normal = 1, High = 2 }
    /// <summary>
    /// Priority uses a different scale from Importance: Normal is 0 here and 1 there, so converting
    /// between them needs a mapping, not a cast.
    /// </summary>
    public enum Priority { Low = -1, Normal = 0, High = 1 }
    public enum FlagIcon { None = 0, Purple = 1, Orange = 2, Green = 3, Yellow = 4, Blue = 5, Red = 6 }
    public enum FlagStatus { None = 0, Complete = 1, Marked = 2 }
    public enum LastVerbExecuted { None = 0, ReplyToSender = 102, ReplyToAll = 103, Forward = 104 }
    public enum BusyStatus { Free = 0, Tentative = 1, Busy = 2, OutOfOffice = 3 }
    public enum MeetingStatus { NonMeeting = 0, Meeting = 1, Received = 3, CanceledOrganizer = 4, Canceled = 5 }
    public enum ResponseStatus { None = 0, Organized = 1, Tentative = 2, Accepted = 3, Declined = 4, NotResponded = 5 }
    /// <summary>
    /// The numbers skip 4, so casting 4 gives an unnamed value.
    /// </summary>
    public enum RecurrenceType { None = 0, Daily = 1, Weekly = 2, Monthly = 3, MonthNth = 5, Yearly = 6, YearNth = 7 }
    public enum TaskStatus { NotStarted = 0, InProgress = 1, Completed = 2, WaitingOnOthers = 3, Deferred = 4 }
    public enum TaskOwnership { New = 0, Delegated = 1, Own = 2 }
    public enum TaskDelegationState { Owned = 0, OwnNew = 1, Accepted = 2, Declined = 3, NoMatch = 4 }
    public enum NoteColor { Blue = 0, Green = 1, Pink = 2, Yellow = 3, White = 4 }
    public enum SelectedMailingAddress { None = 0, Home = 1, Business = 2, Other = 3 }
    /// <summary>
    /// Starts at 1, so 0, the default for an unset field, names no member.
    /// </summary>
    public enum RecipientType { To = 1, Cc = 2, Bcc = 3 }
    /// <summary>
    /// There are no explicit values, so members are numbered 0 to 10 in order; inserting or
    /// reordering one changes the number of every later member.
    /// </summary>
    public enum PropertyType { Binary, Boolean, Currency, Floating32, Floating64, Guid, Integer16, Integer32, Integer64, String, Time }
}
