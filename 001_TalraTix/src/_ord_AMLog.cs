/*
 * Keeps text logs as timestamped lines in files placed in year, month, day or hour folders under
 * the user directory. It reads them back newest first for paging and deletes older periods. AMLog0
 * appends each record to the file for its period and keeps a newest-first cache. GetRecs fills
 * that cache by walking folders in descending name order, DeleteFiles walks them in ascending
 * order, and all public AMLog0 operations run through one Sync wrapper. AMLogPaged shows that
 * cache through the PagedItems base as formatted lines, AMLog only stores a field schema and file
 * settings, and AMWaits_ runs delayed actions that can all be cancelled together.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TalraTix
{
    /// <summary>
    /// Only stores the directory, file name, daily flag and field schema; nothing here reads or
    /// writes files.
    /// </summary>
    public class AMLog
    {
        public AMLog() { }
        /// <summary>
        /// Describes one column: a header text plus functions that turn a value into text and back.
        /// </summary>
        public interface IField
        {
            string Header { get; }
            Func<object, string> GetString { get; }
            Func<string, object> Parse { get; }
        }
        public interface IRecord
        {
            DateTime RecDate { get; }
            int RecType { get; }
            object[] GetFields();
        }
        public class Field : IField
        {
            public string Header { get; }
            public Func<Object, String> GetString { get; }
            public Func<String, Object> Parse { get; }
            public Field(string header, Func<object, string> getString, Func<string, object> parse)
            {
                Header = header;
                GetString = getString;
                Parse = parse;
            }
        }
        public class FieldString : Field
        {
            /// <summary>
            /// Strings pass through unchanged in both directions.
            /// </summary>
            public FieldString(String header) : base(header, (o) => (string)o, (s) => s) { }
        }
        public class FieldInt : Field
        {
            /// <summary>
            /// Uses ToString and int.Parse, so a non-numeric string makes Parse throw
            /// FormatException.
            /// </summary>
            public FieldInt(String header) : base(header, (o) => o.ToString(), (s) => int.Parse(s)) { }
        }

        public readonly String DIR;       //file directory
        public readonly AMLog.IField[] Fields;

        public readonly string Fname;       //file name
        public readonly bool DailyFiles;    //file for date d+m+y
        public AMLog(string dIR,string fname,bool dailyFiles,params AMLog.IField[] fields)
        {
            DIR = dIR;
            Fname = fname;
            DailyFiles = dailyFiles;
            Fields = fields;
        }
    }

    public class AMLog0
    {
        /// <summary>
        ///  date at record start, latest records at top
        /// </summary>
        public class FileRec_
        {
            public readonly DateTime Date;
            public readonly string Msg;
            /// <summary>
            /// Rec is the on-disk form: the date in DateFmt, a colon, then the message. TryGet
            /// parses exactly this shape, while RecFmt uses the short display format instead.
            /// </summary>
            public string Rec { get { return Date.ToString(DateFmt_sep) + Msg; } }
            public string RecFmt { get { return Date.ToString(LineDateFmt) + Msg; } }

            public string DateFormatted { get { return Date.ToString(LineDateFmt); } }
            public FileRec_(DateTime date, string msg)
            {
                Date = date;
                Msg = msg;
            }
            /// <summary>
            /// Splits Msg on sep into at most maxItems parts; the last part keeps any further
            /// separators.
            /// </summary>
            public string[] GetFields(int maxItems, char sep = ',')
            { return Msg.Split(sep, maxItems); }
            /// <summary>
            /// Pads the field array with empty strings up to maxItems, so msgFmt placeholders {0}
            /// to {maxItems-1} always have an argument. For example, Msg "a,b" with maxItems 3 and
            /// format "{0}|{1}|{2}" gives "a|b|" after the date.
            /// </summary>
            public string GetFormated(string msgFmt, int maxItems, char sep = ',' , string dateFmt=null)
            {
                var ss = GetFields(maxItems, sep);
                if (ss.Length < maxItems)
                {
                    var n = ss.Length;
                    Array.Resize(ref ss, maxItems);
                    for (int k = n; k < maxItems; k++)
                        ss[k] = "";
                }
                return Date.ToString(dateFmt ?? AMLog0.LineDateFmt) + string.Format(msgFmt, ss);
            }
            public static bool TryGet(string str, out FileRec_ rec)
            {
                // Rejects lines shorter than the 19-character date plus colon plus one character,
                // lines without a colon at position 19, and lines whose first 19 characters do not
                // parse as DateFmt. The message is everything after the colon.
                if (str.Length < DateFmt.Length + 2 || str[DateFmt.Length] != ':' || !DateTime.TryParseExact(str.Substring(0, DateFmt.Length), DateFmt, null, System.Globalization.DateTimeStyles.None, out var t0))
                { rec = null; return false; }
                rec = new FileRec_(t0, str.Substring(DateFmt.Length + 1));
                return true;
            }
            public override string ToString()
            {
                return Rec;
            }
        }
        private const string DateFmt = "yyyy-MM-dd HH:mm:ss";
        private const string DateFmt_sep = "yyyy-MM-dd HH:mm:ss\\:";
        public const string LineDateFmt_EUR = "dd\\/MM HH\\:mm ";
        public const string LineDateFmt_US = "MM\\/dd HH\\:mm ";
        /// <summary>
        /// Index 0 gives day/month order and index 1 month/day; LineDateFmtIx picks which one
        /// LineDateFmt returns.
        /// </summary>
        public static readonly string[] LineDateFmtList = new[] { "dd\\/MM HH\\:mm ", "MM\\/dd HH\\:mm " };
        public static string LineDateFmt { get { return LineDateFmtList[LineDateFmtIx]; } }
        /// <summary>
        /// The setter passes the value through Clamp with bounds 0 and the last list index, so
        /// LineDateFmt indexes an existing entry.
        /// </summary>
        public static UInt16 LineDateFmtIx { get { return _lineDateFmtIx; } set { _lineDateFmtIx = value.Clamp((UInt16)0, (UInt16)(LineDateFmtList.Length - 1)); } }
        static UInt16 _lineDateFmtIx = 0;
        /// <summary>
        /// Holds the prefixes of DateFmt of lengths 4, 7, 10 and 13 ("yyyy", "yyyy-MM",
        /// "yyyy-MM-dd", "yyyy-MM-dd HH"), indexed by the FileFrequency_e value. Each one names a
        /// folder level, and the entry at the frequency's index also starts the file names.
        /// </summary>
        static readonly string[] DateComponents = new string[4] { DateFmt.Substring(0, 4), DateFmt.Substring(0, 7), DateFmt.Substring(0, 10), DateFmt.Substring(0, 13) };

        //old recs are below
        private readonly DirectoryInfo DIR;       //file directory
        public readonly string Fname;       //file name
        private readonly string FileFmt;
        private readonly string FileFmtMin;

        /// <summary>
        /// type of subfolder
        /// </summary>
        public readonly FileFrequency_e FileFrequency;
        /// <summary>
        /// The numeric value serves both as the count of folder levels and as the index into
        /// DateComponents, so the enum order must match that array.
        /// </summary>
        public enum FileFrequency_e : int { yearly, monthly, daily, hourly }
        public override string ToString()
        {
            return GetType().Name + "[" + Fname + "]";
        }
        public event Action RecordAdded;
        /// <summary>
        /// For daily files, a time maps to DIR/yyyy/yyyy-MM/yyyy-MM-dd followed directly by Fname:
        /// one folder per coarser component, then the full period prefix joined to Fname. Hourly
        /// adds a yyyy-MM-dd folder level and uses "yyyy-MM-dd HH" as the prefix, and yearly puts
        /// its files directly in DIR.
        /// </summary>
        public string getFileName(DateTime dt)
        {
            var sb = new StringBuilder(DIR.FullName);
            string r = dt.ToString(FileFmt);
            for (int i = 0; i < FileFrequencyN; i++)
            {
                sb.Append(AM.DirSeparator.ToString());
                sb.Append(r.Substring(0, DateComponents[i].Length));
            }
            sb.Append(AM.DirSeparator.ToString());
            sb.Append(r);
            sb.Append(Fname);
            return sb.ToString();
        }
        int FileFrequencyN { get { return (int)FileFrequency; } }
        public readonly List<FileRec_> Cached = new List<FileRec_>();
        public readonly AMSafeBase Sync = new AMSafeBase("");
        /// <summary>
        /// log to dated files below the user directory
        /// </summary>
        /// <param name="dIR"></param>
        /// <param name="fname"></param>
        /// <param name="fileFrequency"></param>
        public AMLog0(String dIR, string fname, FileFrequency_e fileFrequency = FileFrequency_e.daily)
        {
            dIR = AM.PathCombine(AM.DIR_USER, AM.DirFix(dIR));
            AM.DirExist(dIR, true);
            DIR = new DirectoryInfo(dIR);
            Fname = fname;
            FileFrequency = fileFrequency;
            FileFmt = DateComponents[FileFrequencyN];
            // FileFmtMin is a full DateFmt timestamp. Its tail beyond a given prefix length
            // completes a partial folder or file date so that the full DateFmt can parse it.
            FileFmtMin = new DateTime(2025, 1, 1, 0, 0, 0).ToString(DateFmt);
        }
        /// <summary>
        /// post notice and save record
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public FileRec_ Notice(string msg)
        {
            AM.Notice(msg);
            return AddRec(msg);
        }
        /// <summary>
        /// post warning and save record
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public FileRec_ Warn(string msg)
        {
            AM.Warn(msg);
            return AddRec(msg);
        }
        /// <summary>
        /// post error and save record
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public FileRec_ Error(string msg)
        {
            AM.Error(msg);
            return AddRec(msg);
        }
        /// <summary>
        /// Stamps the record with the local clock and runs under Sync; returns null if writing
        /// fails.
        /// </summary>
        public FileRec_ AddRec(string msg)
        {
            var rec = Sync.GetCatch(msg, (o) => _AddRec(o, DateTime.Now), "");
            return rec;
        }
        private FileRec_ _AddRec(string msg, DateTime now)
        {
            try
            {
                var rec = new FileRec_(now, msg);
                string fname = getFileName(now);
                AM.FileExist(fname, true);
                using (var file = new StreamWriter(fname, append: true))
                {
                    file.WriteLine(rec.Rec);
                }
                // Records enter the cache only when it already holds loaded records. An empty
                // cache means nothing has been read yet, and the next GetRecs picks the new line
                // up from disk. RecordAdded is raised only in the first case.
                if (Cached.Count > 0)
                {
                    Cached.Insert(0, rec);
                    RecordAdded?.Invoke();
                }
                return rec;
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{this}.AddRec()");
            }
            return null;
        }
        /// <summary>
        /// Returns records from ix0 up to ix1 (exclusive) in newest-first order, reading more files
        /// only when the cache is too short.
        /// </summary>
        public List<FileRec_> GetRecs(int ix0, int ix1)
        {
            return Sync.GetCatch(new { ix0, ix1 }, (o) => _GetRecs(o.ix0, o.ix1), "");
        }
        private List<FileRec_> _GetRecs(int ix0, int ix1)
        {
            try
            {
                // A request starting at or below 0 empties the cache, so the first page always
                // reflects the files on disk.
                if (ix0 <= 0)
                {
                    Cached.Clear();
                    ix0 = 0;
                }
                // Files are read only when the cache holds fewer than ix1 records and the range is
                // not empty; when ix1 <= ix0 the result is an empty list.
                if (Cached.Count < (ix1) && ix1 > ix0)
                {
                    DateTime dtLast;
                    // Continues from the oldest cached record. With an empty cache it starts from
                    // now, so today's later hourly files are read too.
                    if (Cached.Count > 0)
                        dtLast = Cached.Last().Date;
                    else
                        dtLast = DateTime.Now;

                    // Walks one folder level newest first and returns true as soon as the cache
                    // holds ix1 records, which ends every enclosing loop. A false result tells the
                    // caller to go on to the next older folder.
                    bool readDir(DirectoryInfo dir0, int level)
                    {
                        int len = DateComponents[level].Length;
                        string xfmt = FileFmtMin.Substring(len);
                        // return true on success
                        bool tryDate(string nam, out DateTime dt00)
                        {
                            // The name's prefix plus the tail of FileFmtMin gives the start of its
                            // period; for example, a month folder "yyyy-MM" parses as midnight on
                            // the first of that month. Periods that start after dtLast are
                            // skipped, so the walk never goes back to newer records.
                            return DateTime.TryParseExact(nam.Substring(0, len) + xfmt, DateFmt, null, System.Globalization.DateTimeStyles.None, out dt00)
                                && dt00 <= dtLast;
                        }
                        if (level < FileFrequencyN)
                        {
                            foreach (var dir in dir0.GetDirectories().OrderByDescending(dir =>dir.Name))
                            {
                                DateTime t0;
                                // Folders whose name has the wrong length or is not a date are
                                // ignored.
                                if ((dir.Name.Length == len && tryDate(dir.Name, out t0) && readDir(dir, level + 1)))
                                    return true;
                            }
                            return false;
                        }
                        else
                        {
                            // s0File is the prefix of the period that contains dtLast, which is
                            // the file the oldest cached record came from.
                            var s0File = dtLast.ToString(DateFmt).Substring(0, len);
                            foreach(var fileInfo in dir0.GetFiles().OrderByDescending(fil=>fil.Name))
                            {
                                if(fileInfo.Name.Length == Fname.Length + len)
                                {
                                    DateTime t0;
                                    // That file is skipped when the cache is not empty, because
                                    // files are loaded whole and its records are already cached.
                                    // When the cache is empty it is read like any other file.
                                    if (fileInfo.Name.EndsWith(Fname) && tryDate(fileInfo.Name, out t0) && !(fileInfo.Name.StartsWith(s0File) && Cached.Count > 0))
                                    {
                                        var rLst= new List<FileRec_>();
                                        using (var r = new StreamReader(fileInfo.OpenRead()))
                                        {
                                            while (!r.EndOfStream)
                                            {
                                                if (FileRec_.TryGet(r.ReadLine(), out var rec))
                                                { 
                                                    rLst.Add(rec);
                                                }
                                            }
                                        }
                                        if(rLst.Count > 0)
                                        {
                                            // Lines are appended oldest first, so reversing them
                                            // puts this file's records newest first, which
                                            // continues the cache's order.
                                            rLst.Reverse();
                                            Cached.AddRange(rLst);
                                            // The whole file is added even if that goes past ix1,
                                            // so later pages may come straight from the cache.
                                            if(Cached.Count >= ix1)
                                                return true;
                                        }
                                    }
                                }
                            }
                            return false;
                        }
                    }
                    readDir(DIR, 0);
                }
                // Example: ix0 20, ix1 40 and 33 cached records give cnt 13, which returns records
                // 20 to 32.
                var cnt = Math.Min(ix1, Cached.Count) - ix0;
                var ret = new List<FileRec_>();
                if(cnt > 0)
                {
                    ret.AddRange(Cached.Skip(ix0).Take(cnt));
                }
                // LastIx0 and LastRecs keep the last successful request; after an exception null
                // is returned and they keep their earlier values.
                LastIx0 = ix0;
                return LastRecs = ret;
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{this}.GetRecs({ix0}, {ix1})");
            }
            return null;
        }
        public int LastIx0 { get; private set; }
        public List<FileRec_> LastRecs {  get; private set; }
        /// <summary>
        /// delete until minDate
        /// </summary>
        /// <param name="minDate"></param>
        public void DeleteFiles(DateTime minDate)
        {
            Sync.DoCatch(() => _DeleteFiles(minDate), "");
        }
        private void _DeleteFiles(DateTime minDate)
        {
            AM.Notice($"{this}.DeleteFiles {minDate.ToShortDateString()}");
            try
            {
                var yymmdd0 = minDate.ToString(FileFmt);
                // Visits entries oldest first, which works because the fixed-width, zero-padded
                // names sort in time order. It returns true at the first entry at or after
                // minDate's prefix, ending the walk, since every later entry is newer.
                bool delFiles(DirectoryInfo dir0, int level)
                {
                    int len = DateComponents[level].Length;
                    var yymmdd = yymmdd0.Substring(0, len);
                    if (level < FileFrequencyN)
                    {
                        foreach (var dir in dir0.GetDirectories().OrderBy(dir => dir.Name))
                        {
                            if (dir.Name.Length == len && DateTime.TryParseExact(dir.Name + FileFmtMin.Substring(len), DateFmt, null, System.Globalization.DateTimeStyles.None, out _))
                            {
                                // An older folder is deleted with everything below it. An equal
                                // folder is entered to delete its older files, and the first equal
                                // or newer folder ends the loop. Example with daily files: earlier
                                // year folders go, the matching year is entered, its earlier
                                // months go, and in minDate's month the day files before minDate
                                // are removed.
                                var cmp = dir.Name.CompareTo(yymmdd);
                                if (cmp < 0)
                                {
                                    AM.Warn("Deleting " + dir.FullName);
                                    dir.Delete(true);
                                }
                                else
                                {
                                    if (cmp == 0)
                                        delFiles(dir, level + 1);
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var fil in dir0.GetFiles().OrderBy(fil => fil.Name))
                        {
                            var fname = fil.Name.Substring(0, len);
                            if (fil.Name.Length == Fname.Length + len && fil.Name.EndsWith(Fname) && DateTime.TryParseExact(fname + FileFmtMin.Substring(len), DateFmt, null, System.Globalization.DateTimeStyles.None, out _))
                            {
                                if (fname.CompareTo(yymmdd) >= 0)
                                    return true;
                                AM.Warn("Deleting " + fil.FullName);
                                fil.Delete();
                            }
                        }
                    }
                    return false;
                }
                delFiles(DIR, 0);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, this + ".DeleteFiles()");
            }
        }
        public static void TEST()
        {
        }
    }

    /// <summary>
    /// Connects AMLog0 to the PagedItems base: pages come from GetRecs, and each visible slot shows
    /// its record formatted with MsgFmt, MaxItems and MsgCsvSep.
    /// </summary>
    public class AMLogPaged : PagedItems<AMLog0.FileRec_, string>
    {
        public AMLog0 Log;
        public string MsgFmt;
        public int MaxItems;
        public char MsgCsvSep = ',';
        public event Action RecordAdded;
        public AMLogPaged(AMLog0 log, string msgFmt, int maxItems, string name, int itemsPerPage, char sep = ',' ,bool checkNext = true) : base(name, itemsPerPage, checkNext)
        {
            try
            {
                Log = log;
                // When the log caches a new record, calling SetIx0 with the current Ix0 lets the
                // base reload its page before this class raises its own RecordAdded.
                log.RecordAdded += () =>
                {
                    SetIx0(Ix0);
                    RecordAdded?.Invoke();
                };
                MsgFmt = msgFmt;
                MaxItems = maxItems;
                MsgCsvSep = sep;
                UpdateUi = _updateUi;
            }
            catch (Exception ex) { AM.Ex(ex, $"{this}()"); }
        }
        private void _updateUi(int ix, AMLog0.FileRec_ item, string ui, bool visible)
        {
            // Slots that are not visible get an empty string.
            UiArr[ix] = visible ? item.GetFormated(MsgFmt, MaxItems, MsgCsvSep) : "";
        }
        protected override IEnumerable<AMLog0.FileRec_> GetItems(int ix0, int count)
        {
            // Converts (start, count) into GetRecs's (start, end); a start of 0 reloads from disk
            // because GetRecs then clears its cache.
            return Log.GetRecs(ix0, ix0 + count);
        }
        protected override string CreateUi(int ix, string itemIxStr)
        {
            return "";
        }
    }

    /// <summary>
    /// Runs actions after a delay on their own tasks and can cancel all pending ones together.
    /// Pending waits are kept in Waits, keyed by their CancellationTokenSource.
    /// </summary>
    public class AMWaits_
    {
        public override string ToString()
        {
            return GetType().Name + "()";
        }
        private readonly ConcurrentDictionary<CancellationTokenSource, WaitArgs> Waits
            = new ConcurrentDictionary<CancellationTokenSource, WaitArgs>();
        private readonly AMSafeBase Sync = new AMSafeBase("");
        public class WaitArgs
        {
            public readonly int milliseconds;
            public readonly Action act;
            public readonly string msg;
            /// <summary>
            /// Cancelling stops the task before it starts, or its action once the sleep is over.
            /// </summary>
            public readonly CancellationTokenSource CTS = new CancellationTokenSource();
            public readonly Task TT;
            public WaitArgs(AMWaits_ eng, int milliseconds, Action act, string msg)
            {
                this.milliseconds = milliseconds;
                this.act = act;
                this.msg = msg;
                // The task is created here but not started. It sleeps the full time, returns if
                // cancelled, and otherwise removes its entry before running act, so CancelAllWait
                // cannot reach an action that has already begun. Exceptions are reported through
                // AM.Ex.
                TT = new Task((o0) =>
                {
                    var args = (WaitArgs)o0;
                    try
                    {
                        AM.Sleep(args.milliseconds);
                        if (args.CTS.IsCancellationRequested) return;
                        eng.Waits.TryRemove(args.CTS, out var v1);
                        args.act.Invoke();
                    }
                    catch (Exception ex) { AM.Ex(ex, $"{this}Wait1"); }
                }, this, CTS.Token);
            }
        }
        /// <summary>
        /// The WaitArgs is built before Sync runs. Inside, registration comes before Start, so even
        /// a zero delay finds its entry for TryRemove.
        /// </summary>
        public WaitArgs Wait(int milliseconds, Action act, string msg = "")
        {
            return Sync.GetCatch(new WaitArgs(this, milliseconds, act, msg), (WaitArgs args) =>
            {
                Waits.AddOrUpdate(args.CTS, args);
                args.TT.Start();
                return args;
            }, msg + ".Wait");
        }
        /// <summary>
        /// A cancelled task returns without removing its own entry, so clearing the table here is
        /// what drops cancelled waits.
        /// </summary>
        public void CancelAllWait()
        {
            Sync.DoCatch(() =>
           {
               foreach (var wa in Waits.Values)
                   wa.CTS.Cancel();
               Waits.Clear();
           }, "CancelAllWait");
        }
    }
}
