/*
 * Folder class name strings, from the IPF root to its Appointment, Contact, Journal, Note,
 * StickyNote and Task forms; the private constructor keeps the class from being instantiated.
 */
namespace Independentsoft.Exchange
{
    public class FolderClass
    {
        private FolderClass()
        {
        }

        public static readonly string Folder = "IPF"; 
        public static readonly string CalendarFolder = "IPF.Appointment";
        public static readonly string ContactFolder = "IPF.Contact";
        public static readonly string JournalFolder = "IPF.Journal";           
        public static readonly string MailFolder = "IPF.Note";   
        public static readonly string NoteFolder = "IPF.StickyNote";  
        public static readonly string TaskFolder = "IPF.Task"; 
    }
}
