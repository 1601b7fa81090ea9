/*
 * Runs the TalraTix helpers end to end: AM's file, JSON and platform helpers, timers and
 * one-shots, text-driven signals, the engine registry, saved settings and dated logs, an HTTP
 * client against a local HttpListener, raw HTTP over a loopback socket, host console commands,
 * text parsers and the licence key check. Tests that need files get a fresh folder under
 * AM.DIR_USER from UserDir, so repeated runs do not read each other's data. Timing checks poll
 * with SplusModule.Until where they can, and each global hook a test swaps (log output, console
 * output, stdin, date format) is put back in a finally block or right after use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using Crestron.SimplSharp;
using SimplHost;
using TalraTix;
using Xunit;

namespace Tests.TalraTix001
{
    /// <summary>The TalraTix framework (001): its runtime, timers, signals, registries, storage, HTTP, console and licence.</summary>
    public class TalraTixTests
    {
        /// <summary>
        /// A GUID in "N" format makes each call a new path, and the name prefix shows which test
        /// made the folder.
        /// </summary>
        static string UserDir(string name) => AM.PathCombine(AM.DIR_USER, "t001_" + name + "_" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void AmWritesLogsFilesJsonAndKnowsThePlatform()
        {
            var logged = new List<string>();
            var prev = ErrorLog.Output;
            // The hook forwards to the previous output first, so the log still shows the line, and
            // it adds under a lock in case output arrives from another thread.
            ErrorLog.Output = s => { prev(s); lock (logged) logged.Add(s); };
            // Restoring in finally keeps later tests from writing into this list even if Notice
            // throws.
            try { AM.Notice("hello {0}", 42); } finally { ErrorLog.Output = prev; }
            Assert.Contains("Notice: hello 42", logged);

            var f = AM.PathCombine(UserDir("am"), "a.txt");
            Assert.False(AM.FileExist(f, true));
            Assert.True(AM.FileWrite(f, "one"));
            // The trailing true appends; without it the read would give "two" alone.
            AM.FileWrite(f, "two", true);
            Assert.Equal("onetwo", AM.FileRead(f));
            AM.FileMove(f, f + ".old");
            Assert.False(AM.FileExist(f, false));
            // The last two numbers act as a start index and an exclusive end index: from
            // {1,2,3,4}, start 1 and end 3 write {2,3}, not three bytes from index 1.
            AM.FileBinWrite(f, new byte[] { 1, 2, 3, 4 }, 1, 3);
            Assert.Equal(new byte[] { 2, 3 }, AM.FileBinRead(f));

            var json = new Dictionary<string, int> { ["a"] = 1 }.SerializeJson();
            Assert.Equal(1, json.ParseJson<Dictionary<string, int>>()["a"]);

            Assert.True(IPAddress.TryParse(AM.IP, out _));
            Assert.True(String_ext.TryMac2Bytes(AM.MAC, out _, out _));
            Assert.False(string.IsNullOrEmpty(AM.CPU));
        }

        [Fact]
        public void TimersRetriggerDelayOffLongPressAndPace()
        {
            // Worked timing: the second Trig comes about 0.5 s after the first and the check runs
            // about 1.2 s after the first. A period counted from the first trigger would be over
            // by then, so a non-zero output shows that the second Trig restarted it. The output
            // then drops on its own.
            var ros = new ROS(1.0);
            ros.Trig();
            Assert.True(SplusModule.Until(() => ros.OnFB.Val != 0));
            Thread.Sleep(500);
            ros.Trig();
            Thread.Sleep(700);
            Assert.NotEqual(0, ros.OnFB.Val);
            Assert.True(SplusModule.Until(() => ros.OnFB.Val == 0));

            var load = new Sig2D("load");
            // The delay only acts on the falling edge: 1 reaches the load at once, 0 is held for
            // 300 ms before the load follows, and with EnableTimer off the 0 passes straight
            // through.
            var delayOff = new Sig2DelayOff("fan", load, TimeSpan.FromMilliseconds(300));
            delayOff.SetVal(1);
            Assert.NotEqual(0, load.Val);
            delayOff.SetVal(0);
            Assert.NotEqual(0, load.Val);
            Assert.True(SplusModule.Until(() => load.Val == 0));
            delayOff.EnableTimer = false;
            delayOff.SetVal(1); delayOff.SetVal(0);
            Assert.Equal(0, load.Val);

            var waits = new AMWaits_();
            var waited = false;
            // The cancel comes 100 ms into a 1000 ms wait and the sleep runs past the original
            // deadline, so a wait still armed would have set the flag.
            waits.Wait(1000, () => waited = true);
            Thread.Sleep(100);
            waits.CancelAllWait();
            Thread.Sleep(1500);
            Assert.False(waited);

            // A release before LongTime raises ShortPress once; holding past 100 ms instead sets
            // the LongPress signal to 1.
            var lp = new LongPress_ { LongTime = TimeSpan.FromMilliseconds(100) };
            var shorts = 0;
            lp.ShortPress += _ => Interlocked.Increment(ref shorts);
            lp.DoPress(1); lp.DoPress(0);
            Assert.True(SplusModule.Until(() => shorts == 1));
            lp.DoPress(1);
            Assert.True(SplusModule.Until(() => lp.LongPress.Val == 1));

            AMThread jobs = null;
            var order = new List<string>();
            // jobs is declared first because the loop body handed to the constructor calls
            // WaitQueues on the instance being built.
            jobs = new AMThread("jobs", () => jobs.WaitQueues(ms: 50), 2);
            // Both jobs are queued inside one loop_sync.DoCatch call, so the check is about
            // priority, not arrival: the job on queue 0 must run before the one on queue 1,
            // although it was queued second.
            jobs.loop_sync.DoCatch(() =>
            {
                jobs.Enqueue(() => { lock (order) order.Add("low"); }, "low", 1);
                jobs.Enqueue(() => { lock (order) order.Add("high"); }, "high", 0);
            });
            Assert.True(SplusModule.Until(() => { lock (order) return order.Count == 2; }));
            Assert.Equal(new[] { "high", "low" }, order);
            jobs.Stop();

            var calls = new List<DateTime>();
            // With Pace at 300 ms, two back-to-back DoPace calls must both reach the callback, but
            // spaced out; the 250 ms bound leaves room for timer jitter.
            var pacer = new Pacer_((s, c) => { lock (calls) calls.Add(DateTime.UtcNow); }) { Pace = TimeSpan.FromMilliseconds(300) };
            pacer.DoPace(); pacer.DoPace();
            Assert.True(SplusModule.Until(() => { lock (calls) return calls.Count == 2; }));
            Assert.True((calls[1] - calls[0]).TotalMilliseconds >= 250);
        }

        [Fact]
        public void SignalsTakeTextCommandsAndJoinTheirTables()
        {
            var io = new SigIO();
            var lamp = new Sig2DFBI("lamp", io);
            // Building the signal with io joins it to one of io's tables, and either list is
            // accepted.
            Assert.True(io.I.Contains(lamp) || io.O.Contains(lamp));
            var bound = -1; var changed = 0;
            lamp.SetValBind = s => bound = s.Val;
            lamp.SigChanged += (s, e) => Interlocked.Increment(ref changed);
            // ON 1 drives the full 16-bit value 65535 and passes the signal to SetValBind. TOG 1
            // flips it to 0 and ON 0 leaves it at 0, so SigChanged has two changes to report.
            lamp.DoCmd("ON 1");
            Assert.Equal(65535, lamp.Val);
            Assert.Equal(65535, bound);
            lamp.DoCmd("TOG 1");
            Assert.Equal(0, lamp.Val);
            lamp.DoCmd("ON 0");
            Assert.Equal(0, lamp.Val);
            Assert.True(SplusModule.Until(() => changed == 2));
        }

        [Fact]
        public void RegistryHandsAnEngineToCallbacksWaitingForItsId()
        {
            var reg = new Registry2<Engine_>();
            var eng = new Engine_();
            Engine_ got = null;
            // The callback is registered before any engine exists and fires once an engine is
            // registered under the same id; a second engine under an id already taken is refused.
            reg.RegCallBack("7", e => got = e);
            Thread.Sleep(50);
            Assert.True(reg.RegEngine(eng, "7"));
            Assert.True(SplusModule.Until(() => got == eng));
            Assert.False(reg.RegEngine(new Engine_(), "7"));

            var hit = 0;
            // Handlers are looked up by the key function a / 10. 51 gives 5, which has a handler
            // that sets hit; 61 gives 6, which has none, so hit stays 51.
            var acts = new EventActions<object, int>(null, a => a / 10, new KeyValuePair<int, Action<object, int>>(5, (s, a) => hit = a));
            acts.DoEvent(this, 51);
            acts.DoEvent(this, 61);
            Assert.Equal(51, hit);
        }

        public class Settings : DB_base<Settings> { public int Level; }

        [Fact]
        public void DbSavesOnceAfterChangesAndSetsABrokenFileAside()
        {
            // Load takes a path relative to AM.DIR_USER, so the folder prefix and its separator
            // are cut off before the file name is added; the full path is rebuilt below to check
            // the file itself.
            var id = AM.PathCombine(UserDir("db").Substring(AM.DIR_USER.Length + 1), "s.json");
            var db = Settings.Load(id);
            // Both Saves fall inside the 200 ms SaveFrequency, so the file only has to appear
            // later, and it must hold the second value, 5.
            db.SaveFrequency = TimeSpan.FromMilliseconds(200);
            db.Level = 1; db.Save();
            db.Level = 5; db.Save();
            var file = AM.PathCombine(AM.DIR_USER, id);
            Assert.True(SplusModule.Until(() => AM.FileExist(file, false)));
            Assert.Equal(5, Settings.Load(id).Level);

            // A file that is not valid JSON makes Load with true return null, moves the file off
            // its name and leaves exactly one .err file in the folder.
            AM.FileWrite(file, "{broken");
            Assert.Null(Settings.Load(id, true));
            Assert.False(AM.FileExist(file, false));
            Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(file), "*.err"));

            var log = new AMLog0(UserDir("log").Substring(AM.DIR_USER.Length + 1), "log.txt");
            log.AddRec("first"); log.AddRec("second");
            Assert.True(System.IO.File.Exists(log.getFileName(DateTime.Now)));
            // GetRecs returns the newest record first.
            Assert.Equal(new[] { "second", "first" }, log.GetRecs(0, 10).Select(r => r.Msg));
            var hourly = new AMLog0(UserDir("hlog").Substring(AM.DIR_USER.Length + 1), "log.txt", AMLog0.FileFrequency_e.hourly);
            hourly.AddRec("now");
            Assert.Equal(new[] { "now" }, hourly.GetRecs(0, 10).Select(r => r.Msg));
            // These two files are named by getFileName for dates on either side of the cutoff;
            // DeleteFiles must remove the older one and keep the newer one.
            string[] old = { log.getFileName(new DateTime(2020, 3, 14)), log.getFileName(new DateTime(2020, 3, 20)) };
            foreach (var o in old) { AM.FileExist(o, true); AM.FileWrite(o, "x"); }
            log.DeleteFiles(new DateTime(2020, 3, 15));
            Assert.Equal(new[] { false, true }, old.Select(System.IO.File.Exists));
            // LineDateFmtIx is static: index 2 selects LineDateFmt_US, and it is set back to 0 for
            // the other tests.
            AMLog0.LineDateFmtIx = 2;
            Assert.Equal(AMLog0.LineDateFmt_US, AMLog0.LineDateFmt);
            AMLog0.LineDateFmtIx = 0;
        }

        [Fact]
        public void RestGetsAndPostsToAServerAndAmHttpAnswersARequest()
        {
            using var http = new HttpListener();
            var port = FreePort();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            var seen = new List<string>();
            http.BeginGetContext(Serve, null);
            // Serve re-arms BeginGetContext before it handles a request, so the next request is
            // accepted. It records the method, path and body, and it answers every request with
            // the same XML string. EndGetContext throws once the listener is disposed, and the
            // catch ends the chain there.
            void Serve(IAsyncResult ar)
            {
                HttpListenerContext c;
                try { c = http.EndGetContext(ar); } catch { return; }
                http.BeginGetContext(Serve, null);
                var body = new System.IO.StreamReader(c.Request.InputStream).ReadToEnd();
                lock (seen) seen.Add(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " " + body);
                var b = System.Text.Encoding.UTF8.GetBytes("<string>pong</string>");
                c.Response.OutputStream.Write(b, 0, b.Length);
                c.Response.Close();
            }

            var rest = new ARest("127.0.0.1", port);
            var r = rest.ExecuteXML<string>(new ARest.req_("/ping"), out var text);
            Assert.True(r.IsSuccessful);
            Assert.Equal("pong", text);
            var post = new ARest.req_("/set", ARest.Method_.Post);
            // SetContent sends the dictionary form-encoded, which the server records as level=5;
            // the GET entry ends in a space because its body is empty.
            post.SetContent(new Dictionary<string, string> { ["level"] = "5" });
            Assert.True(rest.Execute(post, null).IsSuccessful);
            lock (seen) Assert.Equal(new[] { "GET /ping ", "POST /set level=5" }, seen);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using var client = new TcpClient();
            client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using var server = new AMStream_(listener.AcceptTcpClient().GetStream(), true);
            var cs = client.GetStream();
            // This is a hand-written HTTP/1.0 request. GetHttpRequest must split out the method,
            // the path, the Authorization value and exactly Content-Length bytes of body.
            var req = System.Text.Encoding.ASCII.GetBytes("POST /x HTTP/1.0\r\nAuthorization: Bearer t\r\nContent-Length: 4\r\n\r\nabcd");
            cs.Write(req, 0, req.Length);
            var got = server.GetHttpRequest();
            Assert.Equal(("POST", "/x", "abcd", "Bearer t"), (got.Method, got.RemoteUrl, got.Content, got.Auth));
            // The reply carries a Content-Length of 4 for "done". Closing the server side is what
            // lets ReadToEnd on the client return.
            server.SendHttpResponse("200 OK", true, null, "done", null);
            server.Close();
            var answer = new System.IO.StreamReader(cs).ReadToEnd();
            Assert.StartsWith("HTTP/1.0 200 OK\r\n", answer);
            Assert.EndsWith("Content-Length: 4\r\n\r\ndone", answer);
            listener.Stop();
        }

        static int FreePort()
        {
            // Port 0 lets the OS choose. The number is read from the bound endpoint, and the
            // listener is stopped so the caller can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        [Fact]
        public void EngineConsoleCommandsRunAtTheHostConsole()
        {
            var printed = new List<string>();
            var prev = CrestronConsole.Output;
            CrestronConsole.Output = s => { prev(s); lock (printed) printed.Add(s); };
            try
            {
                var host = new Host(null);
                host.Execute("new eng Engine_");
                var eng = (Engine_)host["eng"];
                var online = new Sig2DI("dim1.Online");
                // While the watched signal is 0 the device counts as offline, and pro offline
                // lists it as "dim1". Once the signal is set to 1, the list is empty.
                eng.AddOffline(online, "Dimmer 1");
                host.Execute("pro offline");
                lock (printed) Assert.Contains("1 Offline Devices:", printed);
                lock (printed) Assert.Contains("dim1", printed);
                online.SetVal(1);
                host.Execute("pro offline");
                lock (printed) Assert.Contains("0 Offline Devices!", printed);
                host.Execute("pro debug 1");
                Assert.True(eng.Debug);
                host.Execute("pro");
                lock (printed) Assert.Contains(printed, l => l.EndsWith("pro: pro commands"));
            }
            finally { CrestronConsole.Output = prev; }

            var stdin = Console.In;
            // stdin is replaced by the single line "tst 3" followed by end of input. Start must
            // run that line and return for the test to finish, and the real stdin comes back in
            // finally.
            Console.SetIn(new System.IO.StringReader("tst 3\n"));
            try { new RunCmds(new ConsoleCmd("t")).Start(); }
            finally { Console.SetIn(stdin); }
        }

        [Fact]
        public void TextParsersTakePrefixKeysBadDatesAndTimeParts()
        {
            // Lookups match by prefix. "on" hits its exact entry although it also starts "onoff";
            // "ono" starts only "onoff"; "o" starts all three entries, so it fails.
            var keys = new PartialDictionary(new[] { "on", "onoff", "off" });
            Assert.True(keys.TryGetValue("on", out var ix) && ix == 0);
            Assert.True(keys.TryGetValue("ono", out ix) && ix == 1);
            Assert.False(keys.TryGetValue("o", out _));
            // With true the first field is read as the month, so 13 is refused; with false the
            // first field is the day and a two-digit year lands in the 2000s.
            Assert.False("13/01/2024".TryParseDate(out _, true));
            Assert.True("14/03/25 09:30".TryParseDate(out var dt, false));
            Assert.Equal(new DateTime(2025, 3, 14, 9, 30, 0), dt);
            // The dotted parts read as hours, minutes, seconds and milliseconds, giving 1 h 2 min
            // 3 s 4 ms.
            Assert.Equal(new TimeSpan(0, 1, 2, 3, 4), "1.2.3.4".GetTimeSpanSec());
        }

        [Fact]
        public void LicenceKeyCheckRefusesAWrongKeyAndKeepsItsOnceAMinuteLimit()
        {
            byte[][] pair;
            // A fresh key pair, exported with its private part, is turned into the byte arrays
            // that both the generator and the checker take.
            using (var rsa = RSA.Create(2048)) pair = rsa.ExportParameters(true).GetByteArr();
            const string mac = "00:10:7F:12:34:56";

            var dir = UserDir("keys");
            System.IO.Directory.CreateDirectory(dir);
            var csv = System.IO.Path.Combine(dir, "keys.csv");
            // The CSV holds one MAC with empty licence columns. ProcessFile returns 0 and fills
            // the licence column, which is read back as the second field of the data row.
            System.IO.File.WriteAllText(csv, "MAC,License,LicenseCreated\n" + mac + ",,\n");
            Assert.Equal(0, OKeyGen.ProcessFile("keys", new[] { csv }, 16, pair));
            var key = System.IO.File.ReadAllLines(csv)[1].Split(',')[1];
            Assert.Matches("^[A-Z2-9]{4}(-[A-Z2-9]{4}){3}$", key);

            // A wrong key returns false with "Key not Valid!", and a cut-short MAC fails too. Each
            // of these uses a new OKeyMac, so no earlier check on the same instance plays in.
            Assert.False(new OKeyMac(pair).Check("AAAA-BBBB-CCCC-DDDD", mac, out var err));
            Assert.Equal("Key not Valid!", err);
            Assert.False(new OKeyMac(pair).Check(key, "00:10:7F", out _));
            var check = new OKeyMac(pair);
            // The right key passes once, and an immediate second Check on the same instance is
            // refused.
            Assert.True(check.Check(key, mac, out _));
            Assert.False(check.Check(key, mac, out _));
        }

        [Fact]
        public void BinaryFileWrittenAgainShorterHoldsOnlyTheNewBytes()
        {
            var f = AM.PathCombine(UserDir("bin"), "setup.bin");
            AM.FileExist(f, true);
            // Writing one byte over a four-byte file must leave one byte, not 9 followed by the
            // old 2, 3, 4.
            AM.FileBinWrite(f, new byte[] { 1, 2, 3, 4 }, 0, 4);
            AM.FileBinWrite(f, new byte[] { 9 }, 0, 1);
            Assert.Equal(new byte[] { 9 }, AM.FileBinRead(f));
        }

        [Fact]
        public void WorkerStopsForGoodAlsoWhenAJobEnqueuesAJob()
        {
            AMThread jobs = null;
            var started = 0;
            var done = false;
            jobs = new AMThread("jobs2", () => jobs.WaitQueues(ms: 50));
            jobs.ThreadStarted += (s, e) => Interlocked.Increment(ref started);
            jobs.Enqueue(() => jobs.Enqueue(() => done = true, "inner"), "outer");
            Assert.True(SplusModule.Until(() => done));
            // After Stop and a pause, the worker must have started only once and must no longer
            // run, so the job queued from inside a job did not start a second thread; TryStart
            // followed by Stop must also end stopped.
            jobs.Stop();
            Thread.Sleep(300);
            Assert.Equal((1, false), (started, jobs.Running));

            jobs.TryStart();
            jobs.Stop();
            Thread.Sleep(300);
            Assert.False(jobs.Running);
        }

        [Fact]
        public void OneShotStartsAfterItsOwnShortDelay()
        {
            var os = new Os_();
            var states = new List<Os_.State_enum>();
            // Set takes the callback and two durations. After Start, the callback must see the
            // started state and then the ended state within the 5 s wait.
            os.Set(o => { lock (states) states.Add(o.State); }, TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(300));
            Assert.True(os.Start());
            Assert.True(SplusModule.Until(() => { lock (states) return states.Count == 2; }, 5000));
            Assert.Equal(new[] { Os_.State_enum.started, Os_.State_enum.ended }, states);
        }
    }
}
