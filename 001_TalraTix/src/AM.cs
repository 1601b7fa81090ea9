/*
 * Static service hub for a program that runs either on a Crestron control system or on Windows.
 * The static constructor first picks a backend from the OS version string and fills the delegate
 * properties (clock, logging, sleep, thread dispatch, type banners), so every other member logs
 * and sleeps through whichever backend was chosen. It then records IP, MAC, CPU, firmware and the
 * user directory, and finally hashes the MAC into MAC_MD5, which encode and decode depend on. The
 * remaining helpers build on those delegates: task and invoke wrappers that log rather than throw,
 * file and directory utilities, a delimiter-based stream reader, JSON shortcuts and array
 * builders.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using File = Crestron.SimplSharp.CrestronIO.File;
using Path = Crestron.SimplSharp.CrestronIO.Path;
using Task = System.Threading.Tasks.Task;

namespace TalraTix
{
    public static class AM
    {
        /// <summary>
        /// Base wall-clock time captured at the last tick resync; only the Crestron _Now delegate
        /// reads or writes it.
        /// </summary>
        private static DateTime date0;
        /// <summary>
        /// Starts at int.MaxValue so that the first Crestron _Now call can never see ticks greater
        /// than it, which forces an initial resync against DateTime.Now.
        /// </summary>
        private static int tick0 = int.MaxValue;
        private static AMModes mode;

        public const string VERSION = "1.1";

        public static readonly char DirSeparator = Path.DirectorySeparatorChar;
        /// <summary>
        /// The separator that is foreign on this platform; DirFix rewrites it to DirSeparator.
        /// </summary>
        public static readonly char DirSeparator_not = DirSeparator == '/' ? '\\' : '/';

        static ushort _debugState;

        public static bool IsStopping = false;
        /// <summary>
        /// A -1 ms span, used by newTimer as the period for a timer that fires only once.
        /// </summary>
        public static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);

        /// <summary>
        /// Serializes doInit so that two threads initializing the same type cannot both pass the
        /// InitTypes check and print the banner twice.
        /// </summary>
        private static readonly AMSafeBase doInit_sync = new AMSafeBase("");
        /// <summary>
        /// Types whose version banner has already been printed; only the keys are used and the
        /// values stay null.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> InitTypes = new ConcurrentDictionary<Type, object>();

        public static readonly byte[] CRLF = new byte[] { 13, 10 };

        public static readonly string DIR_USER;

        public static readonly string MAC;
        public static readonly string CPU;
        public static readonly string Firmware;
        private static readonly Func<string> _getIP;

        /// <summary>
        /// MD5 of the MAC string, 16 bytes, set at the end of the static constructor; encode embeds
        /// it and decode checks against it, tying encoded data to this device's MAC.
        /// </summary>
        public static readonly byte[] MAC_MD5;

        public static readonly DateTime AssemblyTime;

        public static readonly Random rnd = new Random();

        #region delegate and properties
        /// <summary>
        /// Every timestamp goes through the backend clock: on Crestron a tick-based estimate, on
        /// Windows DateTime.Now.
        /// </summary>
        public static DateTime Now => _Now();

        public static Func<DateTime> _Now { get; private set; }

        public static Action<string> _Notice { get; private set; }

        public static Action<string> _Warn { get; private set; }

        public static Action<string> _Error { get; private set; }

        public static Action<Exception, string> _Ex { get; private set; }

        public static Action<string> _Con { get; private set; }

        public static Action<int> _Sleep { get; private set; }

        /// <summary>
        /// Runs an action with a state object on a background context: a new Thread per call on
        /// Windows, CrestronInvoke.BeginInvoke on Crestron.
        /// </summary>
        public static Action<object, Action<object>> InvokeSys { get; private set; }


        public static Action<Type> _Init { get; private set; }

        /// <summary>
        /// Caps a single sleep at 10000 ms, so longer waits must loop, as SleepWait callers do.
        /// Fractions are truncated by the int cast, so 2.9 sleeps 2 ms.
        /// </summary>
        public static void Sleep(double timeOutMs)
        {
            if (timeOutMs >= 10000)
                _Sleep(10000);
            else
                _Sleep((int)timeOutMs);
        }

        public static void Notice(string msg)
        {
            _Notice(msg);
        }

        public static void Warn(string msg)
        {
            _Warn(msg);
        }

        public static void Error(string msg)
        {
            _Error(msg);
        }

        public static void Ex(Exception ex, string msg)
        {
            _Ex(ex, msg);
        }

        public static void Con(string msg)
        {
            _Con(msg);
        }

        public static void Init(Type t)
        {
            _Init(t);
        }


        #endregion

        public static bool IsCrestron { get; private set; }

        /// <summary>
        /// The formatted overloads pass message and args through TryStringFormat before reaching
        /// the single-string delegate.
        /// </summary>
        public static void Notice(string msg, params object[] args)
        {
            Notice(msg.TryStringFormat(args));                
        }

        public static void Warn(string msg, params object[] args)
        {
            Warn(msg.TryStringFormat(args));
        }

        public static void Error(string msg, params object[] args)
        {
            Error(msg.TryStringFormat(args));
        }

        public static void Ex(Exception ex, string msg, params object[] args)
        {
            Ex(ex, msg.TryStringFormat(args));
        }

        public static void Con(string msg, params object[] args)
        {
            Con(msg.TryStringFormat(args));
        }

        /// <summary>
        /// Builds the console prefix, for example Now = 14:03:07.045 with "INFO" gives
        /// "14:03:07.045|INFO: "; the type is right-aligned in four characters, so an empty tag
        /// becomes four spaces.
        /// </summary>
        static string _getHeader(string mtype)
        {
            var now = Now;
            return string.Format("{0:HH:mm:ss}.{1:000}|{2,4}: ", now, now.Millisecond, mtype);
        }

        public static Action<string> CrestronConsolePrintLine { get; private set; }
        public static Action AllowOtherAppsToRun { get; private set; }

        public static AMModes Mode { get; set; }

        /// <summary>
        /// Installs console-based delegates for Windows. _Init is not set here; SetCrestron sets it
        /// right after this call.
        /// </summary>
        public static void SetCrestronWindows()
        {
            Mode = AMModes.Windows;
            // On Windows there is no Crestron console, so any caller of this delegate gets an
            // error-prefixed line on stdout instead.
            CrestronConsolePrintLine = (x) => Console.WriteLine("Error CrestronConsoleWrite not connected! : " + x);
            AllowOtherAppsToRun = () =>AM.Sleep(1);
            _Now = () => DateTime.Now;
            _Notice = (msg) => Console.WriteLine(_getHeader("INFO") + msg);
            _Warn = (msg) => Console.WriteLine(_getHeader("WARN") + msg);
            _Error = (msg) => Console.WriteLine(_getHeader("ERRO") + msg);
            _Ex = (ex, msg) => { Console.WriteLine("{0}{1} Exception: {2}", _getHeader("EXCE"),msg, ex.Message); };
            _Con = (msg) => Console.WriteLine(_getHeader("") + msg);
            _Sleep = (timeoutInMS) => Thread.Sleep(timeoutInMS);
            // Each InvokeSys call starts its own thread, so a burst of Invoke calls means a burst
            // of threads.
            InvokeSys = (prm, act) => new Thread(new ParameterizedThreadStart(o => act(o))).Start(prm);

        }

        /// <summary>
        /// Order matters: SetCrestron must run first because every AM.Notice or AM.Ex below,
        /// including the catch blocks, calls the delegates it assigns. The readonly fields may be
        /// assigned more than once inside a static constructor, which is why CPU and Firmware get
        /// Windows values first and Crestron values later.
        /// </summary>
        static AM()
        {
            try
            {
                // The backend is Crestron whenever the OS version string does not begin with
                // "Microsoft".
                SetCrestron(!Environment.OSVersion.VersionString.StartsWith("Microsoft"));

                // Falls back to the current time when the assembly file's write time cannot be
                // read.
                DateTime assemblyTime = DateTime.Now;
                try
                {
                    assemblyTime =
                        new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).LastWriteTime;
                }
                catch (Exception ex)
                {
                    AM.Ex(ex, "System.Reflection.Assembly.GetExecutingAssembly().Location");
                }
				AssemblyTime = assemblyTime;

                // Going through the property also initializes DebugHeader, which Debug prepends to
                // every message.
                DebugState = 0;

                if (!IsCrestron)
                {
                    AM.Mode = AMModes.Windows;
                    string _ip = "0.0.0.0";
                    string mac = "123456789ABC";

                    // Takes the first Ethernet-type interface that is up and has a DNS-eligible
                    // unicast address; its address and MAC replace the defaults. When none is
                    // found the defaults stay and non-Ethernet interface types are printed to the
                    // console.
                    var nics = NetworkInterface.GetAllNetworkInterfaces();

                    bool found = false;
                    foreach (var nic in nics)
                    {
                        var nicType = nic.NetworkInterfaceType.ToString();
                        if (nicType.Contains("Ethernet") &&
                            nic.OperationalStatus == OperationalStatus.Up)
                        {
                            foreach (var ip in nic.GetIPProperties().UnicastAddresses)
                            {
                                if (ip.IsDnsEligible)
                                {
                                    found = true;
                                    _ip = ip.Address.ToString();
                                    mac = nic.GetPhysicalAddress().ToString();
                                    Console.WriteLine("ip:{0}, mac:{1}", _ip, mac);
                                    break;
                                }
                            }

                            if (found)
                                break;
                        }
                        else
                            Console.WriteLine(nicType);
                    }

                    // The IP is captured once here, so on Windows later changes of address are not
                    // seen; on Crestron _getIP queries the adapter on every call.
                    _getIP = () => _ip;
                    MAC = mac;
                }
                CPU = "WIN";
                Firmware = "2.8000.00017";
                {
                    // When the working directory sits inside a folder ending in "bin", RemoveLast
                    // is applied a second time so that DIR_USER resolves beside that folder rather
                    // than inside it.
                    var dir = Environment.CurrentDirectory;
                    {
                        var x = dir.RemoveLast('\\');
                        if (x.EndsWith("bin"))
                            dir = x.RemoveLast('\\');
                    }
                    if (IsCrestron)
                        DIR_USER = Path.Combine(dir, @"user");
                    else
                        DIR_USER = System.IO.Path.Combine(dir, @"user");

                    if (IsCrestron)
                    {
                        Mode = CrestronEnvironment.RuntimeEnvironment == eRuntimeEnvironment.SimplSharp
                            ? AMModes.Simpl
                            : AMModes.Cres4;

                        // Translates the Crestron Stopping program event into AM.OnStopping, which
                        // sets IsStopping and raises the public Stopping event.
                        CrestronEnvironment.ProgramStatusEventHandler += eventType =>
                        {
                            if (eventType == eProgramStatusEventType.Stopping)
                            {
                                AM.OnStopping();
                            }
                        };

                        var rootDir = Directory.GetApplicationRootDirectory();
                        // Ensures the root path is absolute, e.g. "app/01" becomes "/app/01" when
                        // DirSeparator is '/'; an empty root becomes just the separator.
                        if (string.IsNullOrEmpty(rootDir) || rootDir[0] != AM.DirSeparator)
                            rootDir = AM.DirSeparator.ToString() + rootDir;

                        var d1 = Path.Combine(rootDir, @"user");
                        // Uses rootDir/user when that directory already exists or on the server
                        // platform; otherwise the expression always picks "User", because the
                        // first character of "user" is 'u'.
                        DIR_USER = AM.DirExist(d1, false) || (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                           ? d1
                            : Path.Combine(rootDir, (@"user"[0] == 'u') ? "User" : "user");
						
						// Hello 4-series! Our old enemy -- 
						// the now familiar "hardcode it" in the source
						// so that we can do what we want trick lives.
						if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
						{
							CPU = "VC4";
						}
                        else
                        {
                            string result = "";
						    // Parses the "Processor Type:" line of the showhw console output; if
						    // the command fails, CPU keeps the value assigned before this block.
						    if (CrestronConsole.SendControlSystemCommand("showhw", ref result))
						    {
                                var type = result.GetLine("Processor Type:", 0);
                                
						    	if (string.IsNullOrEmpty(type))
						    	{
						    		AM.Warn("AM.Could not identify CPU type, defaults to ???");
						    		CPU = "???";
						    	}
						    	else
						    	{
						    		CPU = type;
						    	}
						    }
                        }

                        Firmware = CrestronEnvironment.OSVersion.Firmware;
                        // Both IP and MAC are read from the LAN adapter's id, which is looked up
                        // once and captured by the _getIP closure.
                        short adapterID = CrestronEthernetHelper.GetAdapterdIdForSpecifiedAdapterType(
                            EthernetAdapterType.EthernetLANAdapter);
                        _getIP = () => CrestronEthernetHelper.GetEthernetParameter(
                            CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_CURRENT_IP_ADDRESS,
                            adapterID);
                        MAC = CrestronEthernetHelper.GetEthernetParameter(
                            CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, adapterID);
                    }

                    AM.Notice("AM. CPU: {0}, IP:{1}, MAC:{2}", CPU, IP, MAC);
                    // MAC_MD5 is computed last, so an exception anywhere earlier in this try block
                    // leaves it unset.
                    MAC_MD5 = MD5.Create().ComputeHash(MAC.GetBytes());
                }
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AM.ctor");
            }
        }

        /// <summary>
        /// Chooses the backend and assigns every delegate property; any failure is logged through
        /// whichever delegates were already set.
        /// </summary>
        static void SetCrestron(bool on)
        {
            try
            {
                IsCrestron = on;
                if (on)
                {
                    CrestronConsolePrintLine = (x) => CrestronConsole.PrintLine(x);
                    AllowOtherAppsToRun = () => CrestronEnvironment.AllowOtherAppsToRun();
                    // Estimates the time as date0 plus elapsed ticks in milliseconds, so it avoids
                    // calling DateTime.Now on every use. Example: tick0 = 1000 and date0 =
                    // 12:00:00.000; ticks 1500 gives 12:00:00.500. When ticks are equal to or
                    // below tick0 (the first call, or a counter that wrapped), both date0 and
                    // tick0 are resynchronized.
                    _Now = () =>
                    {
                        var ticks = CrestronEnvironment.TickCount;
                        if (ticks > tick0)
                            return date0.AddMilliseconds(ticks - tick0); 
                        tick0 = ticks;
                        return date0 = DateTime.Now;
                    };
                    _Notice = (msg) =>
                    {
                        ErrorLog.Notice(msg);
                        CrestronConsolePrintLine(msg);
                    };
                    _Warn = (msg) =>
                    {
                        ErrorLog.Warn(msg);
                        CrestronConsolePrintLine(msg);
                    };
                    _Error = (msg) =>
                    {
                        ErrorLog.Error(msg);
                        CrestronConsolePrintLine(msg);
                    };
                    _Ex = (ex, msg) =>
                    {
                        ErrorLog.Exception(msg, ex);
                        CrestronConsolePrintLine(msg + " exception " + ex.Message);
                    };
                    // Console lines carry the program's application number as the header tag.
                    _Con = (msg) =>
                    {
                        if (mode == AMModes.Simpl)
                            Notice(msg);
                        CrestronConsolePrintLine(
                            _getHeader(InitialParametersClass.ApplicationNumber.ToString()) + msg);
                    };
                    _Sleep = (timeoutInMS) => CrestronEnvironment.Sleep(timeoutInMS);
                    InvokeSys = (prm, act) => CrestronInvoke.BeginInvoke((o) => act(o), prm);
                    // Crestron reflection needs the Type cast to CType before the assembly version
                    // can be read; the Windows branch reads it straight from Type.
                    _Init = (type) =>
                    {
                        var c = (CType)type;
                        doInit(type, c.FullName, c.Assembly.GetName().Version.ToString());
                    };
                }
                else
                {
                    AM.SetCrestronWindows();
                    _Init = (type) => doInit(type, type.FullName, type.Assembly.GetName().Version.ToString());
                }

                AM.Notice("AM.SetCrestron " + on.ToString());
            }
            catch (Exception ex)
            {
                AM.Ex(ex,"AM.SetCrestron " + on.ToString());
            }
        }



        public static string DirFix(string dir) => dir.Replace(DirSeparator_not, DirSeparator);

        /// <summary>
        /// Extension on any enum value: checks whether val is defined in e's enum type, and logs a
        /// warning naming the value and type only when msg is non-empty.
        /// </summary>
        public static bool IsDefinedAM(this Enum e, int val, string msg = null)
        {
            var exists = Enum.IsDefined(e.GetType(), val);
            if (!exists && !string.IsNullOrEmpty(msg))
            {
                Warn(msg + $" {val} not valid for {e.GetType()}");
            }
            return exists;
        }

        public static string DebugHeader { get; private set; }
        /// <summary>
        /// The setter rebuilds DebugHeader, e.g. 3 gives "***DEBUG 3*** ", so the header always
        /// matches the current state.
        /// </summary>
        public static ushort DebugState
        {
            get => _debugState;

            set
            {
                DebugHeader = "***DEBUG " + (value).ToString() + "*** ";
                _debugState = value;
            }
        }


        #region Stopping piblic Event
        public static event EventHandler Stopping;
        /// <summary>
        /// IsStopping is set before the event is raised so handlers and polling loops already see
        /// it. A throwing handler is logged, and handlers after it in the invocation list are not
        /// called.
        /// </summary>
        public static void OnStopping()
        {
            IsStopping = true;
            try
            {
                if (Stopping != null)
                    Stopping(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "OnStopping");
            }
        }
        #endregion Stopping public Event
        /// <summary>
        /// One-shot timer: the period is Infinite, so the callback runs once after dueTime. The
        /// state is passed as object and cast back to T inside the callback.
        /// </summary>
        public static Timer newTimer<T>(this TimeSpan dueTime, T state, Action<T> act) => newTimer(dueTime, state, act, Infinite);

        public static Timer newTimer<T>(this TimeSpan dueTime, T state, Action<T> act, TimeSpan period)
        {
            return new Timer(o => act((T)o), state, dueTime, period);
        }

        [Obsolete("only valid for windows")]
        public static int DoCmd(string args, bool throwErr = true)
        {
            return -1;
        }

        /// <summary>
        /// Runs act on the thread pool and logs any exception with msg, so the returned task
        /// completes normally even when act throws.
        /// </summary>
        public static Task TaskStart(Action act, string msg)
        {
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    act();
                }
                catch (Exception ex)
                {
                    Ex(ex, msg);
                }
            });

        }



        /// <summary>
        /// Caps at 10000 ms before converting to int, so very large doubles do not overflow the
        /// cast.
        /// </summary>
        public static void SleepD(double timeoutInMS)
        {
            AM.Sleep(Math.Min(10000, (int)timeoutInMS));
        }
        /// <summary>
        /// Sleeps at most 10 s toward the deadline and returns true, or returns false once it has
        /// passed, so callers loop on it. Example: a deadline 25 s away gives sleeps of 10, 10 and
        /// 5 s, then false.
        /// </summary>
        public static bool SleepWait(DateTime timeout)
        {
            var now = AM.Now;
            if (timeout <= now)
                return false;
            AM.SleepD((timeout - now).TotalMilliseconds);
            return true;
        }

        #region DefaultFunction
        /// <summary>
        /// Placeholder delegates for callbacks that have not been wired yet: calling one logs the
        /// message, its arguments and "not connected!!". DefaultFunction also returns the fixed
        /// value ret. Example: DefaultAction&lt;int&gt;("OnLevel") called with 5 logs "OnLevel(5)
        /// not connected!!".
        /// </summary>
        public static Func<T1, R> DefaultFunction<T1, R>(string msg, R ret)
        {
            var o = new { msg, ret };
            return x =>
            {
                AM.DefaultMsg(o.msg + string.Format("({0})", x));
                return o.ret;
            };

        }

        public static Func<T1, T2, R> DefaultFunction<T1, T2, R>(string msg, R ret)
        {
            var o = new { msg, ret };
            return (x1, x2) =>
            {
                AM.DefaultMsg(o.msg + string.Format("({0}, {1})", x1, x2));
                return o.ret;
            };
        }

        public static Action DefaultAction(string msg)
        {
            return () => AM.DefaultMsg(msg);
        }

        public static Action<T> DefaultAction<T>(string msg)
        {
            return x => AM.DefaultMsg(msg + string.Format("({0})", x));
        }

        public static Action DefaultAction(object own, string msg)
        {
            return () => AM.DefaultMsg(own.ToString() + msg);
        }

        public static Action DefaultAction(Func<string> msg)
        {
            return () => AM.DefaultMsg(msg());
        }

        public static Action<T> DefaultAction<T>(Func<string> msg)
        {
            return x => AM.DefaultMsg(msg() + string.Format("({0})", x));
        }

        public static Action<T1, T2> DefaultAction<T1, T2>(Func<string> msg)
        {
            return (x1, x2) => AM.DefaultMsg(msg() + string.Format("({0}, {1})", x1, x2));
        }

        public static Action<T1, T2, T3> DefaultAction<T1, T2, T3>(Func<string> msg)
        {
            return (x1, x2, x3) => AM.DefaultMsg(msg() + string.Format("({0}, {1}, {2})", x1, x2, x3));
        }

        static void DefaultMsg(string msg)
        {
            Notice(msg + " not connected!!");
        }
        #endregion

        /// <summary>
        /// Prints the name, version and build-time banner for the object's runtime type, once per
        /// type.
        /// </summary>
        public static void Init(object obj)
        {
            Init(obj.GetType());
        }

        static void doInit(Type type, string fullName, string version)
        {
            doInit_sync.DoCatch(new {type, fullName, version}, o=>_doInit(o.type, o.fullName, o.version),"");
        }
        /// <summary>
        /// The ContainsKey check and the insert are only atomic because doInit runs them inside
        /// doInit_sync.
        /// </summary>
        static void _doInit(Type type, string fullName, string version)
        {
            if (InitTypes.ContainsKey(type)) 
                return;

            InitTypes.AddOrReplace(type, null);
            
            Notice("*** {0} v{1} ***", fullName, version);
            Notice("*** Built: {0} ***", AssemblyTime);
        }


        /// <summary>
        /// Returns the values for the keys in order; a missing key throws from the dictionary
        /// indexer, unlike GetItems, which logs and skips it.
        /// </summary>
        public static List<TValue> Select<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dic, params TKey[] keys)
        {
            return keys.Select(x => dic[x]).ToList();
        }

        /// <summary>
        /// Null or empty keys are skipped silently, missing keys are logged as errors and dropped,
        /// and an empty result is logged as a warning. The array returned is never null.
        /// </summary>
        public static TValue[] GetItems<TValue>(this IReadOnlyDictionary<string, TValue> items, string lstName,
            IEnumerable<string> keys)
        {
            var lst = new List<TValue>();
            foreach (var k in keys.Where(x => !string.IsNullOrEmpty(x)))
            {
                if (items.TryGetValue(k, out var itm))
                {
                    lst.Add(itm);
                }
                else
                {
                    AM.Error("item " + k + " not found in " + lstName);
                }
            }

            if (lst.Count == 0)
                AM.Warn("0 items found in " + lstName);
            return lst.ToArray();
        }

        /// <summary>
        /// Keeps itself referenced in a static dictionary until the watched task finishes or the
        /// timeout passes, then removes itself; any exception from the wait is swallowed.
        /// </summary>
        class forgetTask
        {
            private static readonly ConcurrentDictionary<forgetTask, byte> ForgetTasks = new ConcurrentDictionary<forgetTask, byte>();
            public forgetTask(Task t, double timeoutSecs = 10)
            {
                ForgetTasks.AddOrUpdate(this, 0, (ttt, vvvv) => 0);
                AM.Task(() =>
                {
                    try
                    {
                        t.Wait((int)(timeoutSecs * 1000));
                    }
                    catch { }
                    finally
                    {
                        ForgetTasks.TryRemove(this, out var _);
                    }
                }, "");
            }
        }


        public static void Forget(this Task t, double timeoutSecs = 10)
        {
        }

        /// <summary>
        /// Every ParseJson and SerializeJson call without options builds fresh
        /// JsonSerializerOptions with IncludeFields = true, so public fields as well as properties
        /// are read and written.
        /// </summary>
        public static T ParseJson<T>(this System.IO.Stream str, JsonSerializerOptions opt = null) where T : class
        {
            if (opt == null)
            {
                opt = new JsonSerializerOptions()
                {
                    IncludeFields = true
                };
            };

            return JsonSerializer.Deserialize<T>(str, opt);
        }

        public static T ParseJson<T>(this string str, JsonSerializerOptions opt = null) where T : class
        {
            if (opt == null)
            {
                opt = new JsonSerializerOptions()
                {
                    IncludeFields = true
                };
            };
            return JsonSerializer.Deserialize<T>(str, opt);
        }

        public static string SerializeJson(this object obj, JsonSerializerOptions opt = null)
        {
            if (opt == null)
            {
                opt = new JsonSerializerOptions()
                {
                    IncludeFields = true
                };
            };
            return JsonSerializer.Serialize(obj, opt);
        }

        /// <summary>
        /// Reads one line into buf starting at ix0 and decodes it as UTF-8. The string includes the
        /// trailing CRLF, e.g. incoming "OK\r\n" gives "OK\r\n". A closed stream gives "", and a
        /// full buffer gives the text read without CRLF.
        /// </summary>
        public static async Task<string> NextCrlfAsync(this System.IO.Stream sr, byte[] buf, CancellationToken cts, int ix0 = 0, int ix1 = 0)
        {
            var len = await sr.NextBytes(buf, CRLF, cts, ix0, ix1);
            return len <= 0 ? "" : Encoding.UTF8.GetString(buf, ix0, len);
        }

        /// <summary>
        /// Reads one byte at a time into buf[ix0..ix1) until the bytes in bts arrive in a row; an
        /// ix1 at or below ix0 means the rest of buf. It returns the count including the delimiter
        /// on a match, the count read when the range fills, or zero or a negative count (ix0 - ix)
        /// if the stream ends. Example: bts = CRLF, ix0 = 0, input "AB\r\n" gives 4.
        /// </summary>
        public static async Task<int> NextBytes(this System.IO.Stream sr, byte[] buf, byte[] bts, CancellationToken cts, int ix0 = 0, int ix1 = 0)
        {
            // With the default ix0 = ix1 = 0 the whole buffer is available.
            ix1 = ix1 <= ix0 ? buf.Length : ix1;
            var ix = ix0;
            var matched = 0;

            while (ix < ix1)
            {
                var b = await sr.ReadAsync(buf, ix, 1);
                if (b == 0)
                {
                    // connection closed, bail out now with 0
                    return (ix0 - ix);
                }

                if (buf[ix] == bts[matched])
                {
                    if (++matched >= bts.Length)
                    {
                        return (ix - ix0 + 1);
                    }
                }
                else
                    matched = 0;
                ix++;
            }

            return ix - ix0;
        }

        public static bool CresWait(this Task t, int millisecondsTimeout, CancellationToken cancellationToken)
        {
            return t.Wait(millisecondsTimeout, cancellationToken);
        }
        public static bool CresWait(this Task t, int millisecondsTimeout = -1, CancellationTokenSource cts = null)
        {
            return CresWait(t, millisecondsTimeout, cts?.Token ?? CancellationToken.None);
        }
        
		/// <summary>
		/// Cancelling before awaiting lets a cooperative LastTask see the token and finish;
		/// exceptions from both steps are ignored. Both fields on the task holder are cleared
		/// afterwards, so a later StartTask starts from a clean state.
		/// </summary>
		public static async Task CancelTask(this ITask task)
        {
			try
			{
				var cts = task.cts;
				if (cts?.IsCancellationRequested!=true)
					cts?.Cancel();
			}
			catch
			{
				// ignored
			}
			task.cts = null;
	        try
	        {
		        var lt = task.LastTask;
		        if (lt != null)
					await lt;
	        }
	        catch
	        {
		        // ignored
	        }
            task.LastTask = null;
        }

        /// <summary>
        /// Records cts and the new task on the holder so CancelTask can reach them, and runs act
        /// with the token through the logging Task&lt;T&gt; overload. cts must be non-null because
        /// its Token is read. TaskCanceledException is dropped silently; any other exception is
        /// rethrown and then logged by that wrapper with msg.
        /// </summary>
        public static Task StartTask(this ITask task, CancellationTokenSource cts, Action<CancellationToken> act, string msg)
        {
            Task res; 
            task.LastTask = res = Task(task.cts = cts, (CancellationTokenSource k) =>
            {
                Exception ex = null;
                try
                {
                    act(k.Token);
                }
                catch (TaskCanceledException)
                {
                }
                catch (Exception e)
                {
                    ex = e;
                }
                finally
                {
                    // Clears the holder when act ends, so a finished task is not cancelled or
                    // awaited again by CancelTask.
                    task.cts = null;
                    task.LastTask = null;
                }
 
                if (ex != null)
                    throw ex;
            }, msg, cts.Token);
            return res;
        }




        /// <summary>
        /// Logs ex with msg unless the token was cancelled or ex or any exception in its
        /// InnerException chain is a task, operation or thread-abort cancellation, so a shutdown
        /// does not fill the log.
        /// </summary>
        public static void LogIfNotCanceled(this Exception ex, string msg, CancellationToken? token = default)
        {
            bool isCancel(Exception e) => e is TaskCanceledException || e is OperationCanceledException ||
                                          e is ThreadAbortException;

            if (token?.IsCancellationRequested == true)
                return;
            if (isCancel(ex)) 
                return;
            Exception e0 = ex;
            while ((e0 = e0.InnerException) != null)
            {
                if (isCancel(e0))
                    return;
            }

            AM.Ex(ex, msg);
        }


        /// <summary>
        /// The Task overloads pass act, msg and the parameter as StartNew state instead of
        /// capturing them, and log any exception with msg. The returned task therefore completes
        /// normally even when the work throws; with a token already cancelled, StartNew cancels the
        /// task before it runs.
        /// </summary>
        public static Task Task(Action act, string msg="")=> System.Threading.Tasks.Task.Factory.StartNew(o0 =>
        {
            var (act1, msg1) = (Tuple<Action, string>)o0;
            try
            {
                act1();
            }
            catch (Exception ex)
            {
                AM.Ex(ex, msg1);
            }
        }, new Tuple<Action, string>(act, msg));

        public static Task Task(Action act, string msg,CancellationToken cancellationToken) => System.Threading.Tasks.Task.Factory.StartNew(o0 =>
        {
            var (act1, msg1) = (Tuple<Action, string>)o0;
            try
            {
                act1();
            }
            catch (Exception ex)
            {
                AM.Ex(ex, msg1);
            }
        }, new Tuple<Action, string>(act, msg), cancellationToken);


        public static Task Task<T>(T prm, Action<T> act, string msg) => System.Threading.Tasks.Task.Factory.StartNew(o0 =>
        {
            var (act1, msg1, prm1) = (Tuple<Action<T>, string, T>)o0;
            try
            {
                act1(prm1);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, msg1);
            }
        }, new Tuple<Action<T>, string, T>(act, msg, prm));

        public static Task Task<T>(T prm, Action<T> act, string msg, CancellationToken cancellationToken) => System.Threading.Tasks.Task.Factory.StartNew(o0 =>
        {
            var (act1, msg1, prm1) = (Tuple<Action<T>, string, T>)o0;
            try
            {
                act1(prm1);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, msg1);
            }
        }, new Tuple<Action<T>, string, T>(act, msg, prm), cancellationToken);

        /// <summary>
        /// On an exception the result is default(R) after the error is logged, so callers cannot
        /// tell failure from a genuine default value by the result alone.
        /// </summary>
        public static Task Task<T, R>(T prm, Func<T, R> act, string msg)=> System.Threading.Tasks.Task.Factory.StartNew(o0 =>
        {
            var (act1, msg1, prm1) = (Tuple<Func<T, R>, string, T>)o0;
            try
            {
                return act1(prm1);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, msg1);
            }

            return default(R);
        }, new Tuple<Func<T, R>, string, T>(act, msg, prm));

        public static Task<R> Task<T, R>(T prm, Func<T, R> act, string msg, CancellationToken cancellationToken) => System.Threading.Tasks.Task.Factory.StartNew(o0 =>
        {
            var (act1, msg1, prm1) = (Tuple<Func<T, R>, string, T>)o0;
            try
            {
                return act1(prm1);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, msg1);
            }

            return default(R);
        }, new Tuple<Func<T, R>, string, T>(act, msg, prm), cancellationToken);

        /// <summary>
        /// Runs act inline and reports success as a bool, logging the exception on failure.
        /// </summary>
        public static bool Catch(Action act, string msg)
        {
            try { act(); return true; }
            catch (Exception ex) { AM.Ex(ex, msg); return false; }
        }

        /// <summary>
        /// Fire-and-forget on the backend's InvokeSys context; exceptions are logged with msg and
        /// never reach the caller.
        /// </summary>
        public static void Invoke(Action act, string msg)
        {
            InvokeSys(null, (o) =>
            {
                try
                {
                    act();
                }
                catch (Exception ex)
                {
                    AM.Ex(ex, msg);
                }
            });
        }

        /// <summary>
        /// Waits for t on a background context and, without blocking longer than timeOutMS + 10 ms,
        /// reports to cb whether it finished in time. The extra 10 ms leaves room for the worker's
        /// own Wait to time out and signal the event. cb gets true only when both the event arrives
        /// and t completed.
        /// </summary>
        public static void InvokeWait<T>(this T t, int timeOutMS,Action<bool> cb) where T:Task
        {
            var ce = new AMCEvent();
            ce.Reset();
            bool ok = false;

            InvokeSys(null, (o) =>
            {
                try
                {
                    ok = t.Wait(timeOutMS);
                }
                catch (Exception ex)
                {
                    AM.Ex(ex,"AM.InvokeWait");
                }
                finally
                {
                    ce.Set();
                }

            });

            ok = ce.Wait(timeOutMS + 10) && ok;
            cb(ok);
        }

        public static void Invoke<T>(T prm, Action<T> act, string msg)
        {
            InvokeSys(prm, (o) =>
            {
                try
                {
                    var t = (T) o;
                    act(t);
                }
                catch (Exception ex)
                {
                    AM.Ex(ex, msg);
                }
            });
        }

        /// <summary>
        /// DebugState acts as a threshold: with DebugState = 2, Debug(1, ...) is dropped and
        /// Debug(3, ...) is logged with the DEBUG header.
        /// </summary>
        public static void Debug(int debugState, string msg)
        {
            if (debugState >= DebugState)
                Notice(DebugHeader + msg);
        }

        public static void Debug(int debugState, string msg, params object[] args)
        {
            if (debugState >= DebugState)
                Notice(DebugHeader + msg.TryStringFormat(args));
        }

        /// <summary>
        /// Evaluated on every read; see the static constructor for where each backend gets its
        /// value.
        /// </summary>
        public static string IP => _getIP();

        #region directory and file utilities
        /// <summary>
        /// Joins parts with DirSeparator after normalizing each part. A separator is inserted only
        /// when the previous part does not end with one and the next does not start with one, e.g.
        /// ("a", "b") gives "a/b" when DirSeparator is '/'. When both sides have one, both are
        /// kept: ("a/", "/b") gives "a//b".
        /// </summary>
        public static string PathCombine(params string[] paths)
        {
            var ret = DirFix(paths[0]);
            var sb = new StringBuilder(ret);

            for (int j = 1; j < paths.Length; j++)
            {
                var s = DirFix(paths[j]);
                if (ret[ret.Length - 1] != DirSeparator && s[0] != DirSeparator)
                    sb.Append(DirSeparator.ToString());
                sb.Append(s);
                ret = s;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Seconds since fromTime measured with AM.Now, rounded, e.g. 12.345 s with decimals 1
        /// gives "12.3 secs"; an empty suffix drops the space as well.
        /// </summary>
        public static string GetElapsed(this DateTime fromTime, int decimals = 1, string suffix = "secs") =>
            Math.Round((AM.Now - fromTime).TotalSeconds, decimals) + (string.IsNullOrEmpty(suffix) ? "" : (" " + suffix));
        


        /// <summary>
        /// Reads at most count bytes from the start of the file, so a longer file is truncated and
        /// a shorter one yields fewer bytes; returns null after logging any error.
        /// </summary>
        public static byte[] FileBinRead(string file, int count = 10000)
        {
            try
            {

                using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
                {
                    return reader.ReadBytes(count);
                }
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AM.FileBinRead " + file);
            }

            return null;
        }

        /// <summary>
        /// Creates or overwrites file with buf[ix0..ix1), the end index being exclusive: ix0 = 2
        /// and ix1 = 5 write 3 bytes. Errors are logged, not thrown.
        /// </summary>
        public static void FileBinWrite(string file, byte[] buf, int ix0, int ix1)
        {
            try
            {

                using (var b = new BinaryWriter(File.Create(file)))
                {
                    b.Write(buf, ix0, ix1 - ix0);
                }
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AM.FileBinWrite " + file);
            }
        }

        /// <summary>
        /// Returns the whole file as text, or null after logging an error, so callers can tell a
        /// failed read from an empty file.
        /// </summary>
        public static string FileRead(string file)
        {
            try
            {
                string ret = string.Empty;
                using (var sr = new Crestron.SimplSharp.CrestronIO.StreamReader(file))
                {
                    ret = sr.ReadToEnd();
                }
                return ret;
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AM.FileRead " + file);
            }

            return null;
        }

        public static void FileDelete(string file)
        {
            try
            {
                Crestron.SimplSharp.CrestronIO.File.Delete(file);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AM.FileDelete " + file);
            }

        }

        public static bool FileWrite(string file, string val) => FileWrite(file, val, false);

        /// <summary>
        /// append = false replaces the file's contents. The result is false after a logged error
        /// instead of an exception.
        /// </summary>
        public static bool FileWrite(string file, string val, bool append)
        {
            try
            {
                using (var sr = new Crestron.SimplSharp.CrestronIO.StreamWriter(file, append))
                {
                    sr.Write(val);
                }
                return true;
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AM.FileWrite " + file);
            }
            return false;
        }

        /// <summary>
        /// Unlike the other file helpers, this one has no catch, so failures propagate to the
        /// caller.
        /// </summary>
        public static void FileMove(string file, string newFile)
        {
            Crestron.SimplSharp.CrestronIO.File.Move(file, newFile);
        }

        /// <summary>
        /// Returns whether the file exists. When it does not and createDir is true, the parent
        /// directory is created, but the result stays false because the file itself is still
        /// missing.
        /// </summary>
        public static bool FileExist(string file, bool createDir)
        {
            bool ret = false;
            try
            {
                file = file.Replace(DirSeparator_not, DirSeparator);
                ret = Crestron.SimplSharp.CrestronIO.File.Exists(file);
                if (!ret && createDir)
                    AM.DirExist(file.Substring(0, file.LastIndexOf(DirSeparator)), true);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AMFileExist " + file);
            }

            return ret;
        }

        /// <summary>
        /// Returns true only if the directory already existed. With create set it makes every
        /// missing level and then returns false, so callers cannot use the result to check that
        /// creation succeeded; creation failures are logged and rethrown.
        /// </summary>
        public static bool DirExist(string dir, bool create)
        {
            try
            {
                dir = DirFix(dir);

                if (Directory.Exists(dir))
                    return true;
                if (!create)
                    return false;

                AM.Notice("AM.DirExist Creating directory " + dir);
                Action<string> createDir = (d) => Directory.Create(d);

                // Skips the leading separator of a rooted path, or the one after a drive colon, so
                // the first prefix checked is a real folder. Example: "/user/a/b" checks "/user"
                // and "/user/a", and the final createDir makes "/user/a/b".
                var i = dir.IndexOf(DirSeparator);
                if (i == 0 || (i > 0 && dir[i - 1] == ':'))
                    i = dir.IndexOf(DirSeparator, i + 1);
                while (i != -1)
                {
                    string s = dir.Substring(0, i);
                    if (!Directory.Exists(s))
                    {
                        createDir(s);
                    }

                    i++;
                    // A trailing separator ends the loop with i not -1, so the final createDir is
                    // skipped; the last folder was already made as a prefix.
                    if (i >= dir.Length)
                        break;
                    i = dir.IndexOf(DirSeparator, i);
                }

                if (i == -1)
                    createDir(dir); // create last dir

            }
            catch (Exception ex)
            {
                AM.Ex(ex, "AM.DirExist " + dir);
                throw ex;
            }
            AM.Notice("Created directory " + dir);
            return false;
        }

        #endregion

        #region encode decode

        /// <summary>
        /// Fixed even index of the slot holding the start position of the data, XOR-masked with the
        /// first random byte.
        /// </summary>
        const int cpos = 10;
        /// <summary>
        /// Produces a buffer twice as long as the input plus 16 hash bytes plus 1. Every odd index
        /// holds a random mask byte, filled from the end downward, and the even indices hold the
        /// input and then MAC_MD5, each XORed with the matching mask. They start at a random even
        /// offset, wrap past the end and skip cpos. Example: 2 input bytes give 38 bytes; an offset
        /// of 20 puts the data at 20 and 22, the hash at 24 to 36 and then 0 to 8 and 12 to 18, and
        /// the masks at 37 down to 1.
        /// </summary>
        public static byte[] encode(byte[] ibts)
        {
            var buf = new byte[ibts.Length + MAC_MD5.Length + 1];
            rnd.NextBytes(buf);

            var obf = new byte[buf.Length * 2];
            int ox = rnd.Next(1, buf.Length) * 2;
            ox = (cpos + ox) % obf.Length;
            if (ox == cpos)
                ox += 2;

            int ix_ = obf.Length - 1;
            obf[cpos] = (byte)(ox ^ (obf[ix_] = buf[0]));
            ix_ -= 2;
            for (int i = 0; i < ibts.Length; i++)
            {
                if (ox == cpos)
                    ox += 2;
                else
                    ox %= obf.Length;
                obf[ox] = (byte)(ibts[i] ^ (obf[ix_] = buf[i + 1]));
                ox += 2;
                ix_ -= 2;
            }

            for (int i = 0; i < MAC_MD5.Length; i++)
            {
                if (ox == cpos)
                    ox += 2;
                else
                    ox %= obf.Length;
                obf[ox] = (byte)(MAC_MD5[i] ^ (obf[ix_] = buf[ibts.Length + i + 1]));
                ox += 2;
                ix_ -= 2;
            }
            return obf;
        }

        /// <summary>
        /// Reverses encode: reads the start offset from cpos, walks the even slots with the same
        /// wrap and cpos skip, and unmasks each with the odd slot stepping down from the end. It
        /// returns null for an odd length, for one shorter than twice the hash, or when the
        /// embedded hash does not match this device's MAC_MD5.
        /// </summary>
        public static byte[] decode(byte[] ibts)
        {
            if ((ibts.Length % 2) != 0 | ibts.Length < MAC_MD5.Length * 2)
                return null;
            var buf = new byte[ibts.Length / 2 - MAC_MD5.Length - 1];
            int ix = ibts.Length - 1;
            int ox = ibts[cpos] ^ ibts[ix];
            ix -= 2;
            for (int i = 0; i < buf.Length; i++)
            {
                if (ox == cpos)
                    ox += 2;
                else
                    ox %= ibts.Length;
                buf[i] = (byte)(ibts[ox] ^ ibts[ix]);
                ox += 2;
                ix -= 2;
            }
            for (int i = 0; i < MAC_MD5.Length; i++)
            {
                if (ox == cpos)
                    ox += 2;
                else
                    ox %= ibts.Length;
                if (MAC_MD5[i] != (ibts[ox] ^ ibts[ix]))
                    return null;
                ox += 2;
                ix -= 2;
            }
            return buf;
        }
        #endregion

        /// <summary>
        /// Little-endian read of four bytes, e.g. {0x01, 0x02, 0x03, 0x04} gives 0x04030201.
        /// </summary>
        public static uint GetU32(this byte[] buf, int ix = 0) =>
            (uint)(buf[ix] + (buf[ix + 1] << 8) + (buf[ix + 2] << 16) + (buf[ix + 3] << 24));

        /// <summary>
        /// Each call adds another handler; nothing here removes one.
        /// </summary>
        public static void RegisterProgramStatusCallback(Action<eProgramStatusEventType> callback)
        {
            CrestronEnvironment.ProgramStatusEventHandler += e => callback(e);
        }

        /// <summary>
        /// The callback's first argument is true when bit value 2 of the adapter enum is clear, and
        /// the second is true only for a LinkUp event.
        /// </summary>
        public static void RegisterEthernetEventCallback(Action<bool, bool> callback)
        {
            CrestronEnvironment.EthernetEventHandler += e =>
                callback(!(((int)e.EthernetAdapter & 2) == 2), e.EthernetEventType == eEthernetEventType.LinkUp);
        }
        /// <summary>
        /// Calls the factory once per element, so reference types get distinct instances rather
        /// than one shared object.
        /// </summary>
        public static T[] ArrayOf<T>(Func<T> newFunction, int count)
        {
            var r = new T[count];
            for (var i = 0; i < count; i++)
                r[i] = newFunction();
            return r;
        }
        
        public static T[] ArrayOf<T>(Func<int, T> newFunction, int count)
        {
            var r = new T[count];
            for (var i = 0; i < count; i++)
                r[i] = newFunction(i);
            return r;
        }

        /// <summary>
        /// Builds a jagged array of d1 rows with d2 columns each, filling every cell from its (row,
        /// column) pair.
        /// </summary>
        public static T[][] ArraysOf2D<T>(Func<int, int, T> newFunction, int d1, int d2)
        {
            var r = new T[d1][];
            for (var i = 0; i < r.Length; i++)
            {
                var t = r[i] = new T[d2];
                for(var j=0;j<t.Length;j++)
                    t[j] = newFunction(i,j);
            }
            return r;
        }

		static bool HasUnregisterEthernetEvent = false;
    }
}
