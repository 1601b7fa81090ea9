/*
 * Sends camera commands as HTTP GET requests and turns the text answers into camera state. Control
 * methods append their command to one task chain under a lock, so each command waits for the
 * previous answer. Register starts a timer that runs a series of state queries directly, outside
 * that chain, and a guard keeps polls from overlapping. Every answer goes through Request, which
 * updates the connection status, and then through Apply, which changes a shared state object and
 * publishes a copy when anything changed. IpAddress must hold a reachable address, set directly or
 * through ResolveHostname, before any request can succeed.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Dorrorel_PanasonicAwSeriesCameraDriver.EventArgs;
using Serilog;

namespace Dorrorel_PanasonicAwSeriesCameraDriver
{
    /// <summary>
    /// A Panasonic AW PTZ camera over its HTTP CGI interface (port 80): /cgi-bin/aw_ptz?cmd=%23&lt;command&gt;&amp;res=1
    /// and /cgi-bin/aw_cam?cmd=&lt;command&gt;&amp;res=1, answered as text. Commands: O power, PTS pan/tilt speed, Z zoom
    /// speed, F focus speed, D1 auto focus, M/R/C preset save/recall/delete (00-based), S last preset; auto tracking
    /// TAA (on/off), TAS (start/stop), TAU (auto start), TAG (angle), TAT (status); aw_cam QID the title. "eR1".."eR3"
    /// are the camera's errors (eR2: busy). While registered it polls the state every PollInterval.
    /// </summary>
    public class PanasonicAwSeriesDriver : IDorrorelRegistration, IDorrorelLogger
    {
        /// <summary>
        /// One client is shared by all requests. The 3 s timeout makes an unresponsive camera fail
        /// within 3 s in Request's catch branch.
        /// </summary>
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        /// <summary>
        /// Guards both the _state object and the _sending chain, which are used from timer,
        /// thread-pool and caller threads.
        /// </summary>
        readonly object _lock = new object();
        /// <summary>
        /// The last known camera state. Apply changes it and hands out only copies, so event
        /// handlers never see it change after they get it.
        /// </summary>
        readonly CameraStateEventArgs _state = new CameraStateEventArgs();
        ILogger _classLogger = Log.Logger.ForContext<PanasonicAwSeriesDriver>();
        Timer _pollTimer;
        StatusCodes _status = StatusCodes.None;

        public ILogger ClassLogger
        {
            get => _classLogger;
            // Setting null leaves no logger, and every log call uses ?., so logging then stops.
            set => _classLogger = value?.ForContext<PanasonicAwSeriesDriver>();
        }

        public string IpAddress { get; set; } = "";
        /// <summary>1 (slow) to 49 (fast).</summary>
        public ushort PanTiltSpeed { get; set; } = 25;
        public ushort ZoomSpeed { get; set; } = 25;
        static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(2);

        public event EventHandler<CameraStateEventArgs> CameraStateChanged;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<ErrorReceivedEventArgs> ErrorReceived;

        /// <summary>Looks the name up (DNS) in the background and then sets IpAddress.</summary>
        public void ResolveHostname(string hostName)
        {
            var resolver = new FenmeVan.ResolveHostnameDriver { ClassLogger = _classLogger };
            Task.Run(async () =>
            {
                var address = await resolver.ResolveHostname(hostName);
                // Set from a thread-pool thread; requests built after this point use the resolved
                // address.
                if (address != null) IpAddress = address.ToString();
                else ErrorReceived?.Invoke(this, new ErrorReceivedEventArgs("Failed to resolve " + hostName));
            });
        }

        public void Register()
        {
            SetStatus(StatusCodes.RequestConnect);
            _pollTimer?.Dispose();
            // The first poll runs at once, then every 2 s; disposing any earlier timer first means
            // repeated Register calls still leave a single timer.
            _pollTimer = new Timer(_ => Poll(), null, TimeSpan.Zero, PollInterval);
        }

        public void Unregister()
        {
            // Stops polling only; commands already queued in _sending still run.
            _pollTimer?.Dispose();
            _pollTimer = null;
            SetStatus(StatusCodes.Disconnected);
        }

        int _polling;

        void Poll()
        {
            // A poll can take several 3 s timeouts, so a tick that starts while the previous poll
            // is still running returns at once instead of overlapping it.
            if (Interlocked.Exchange(ref _polling, 1) == 1) return;
            try
            {
                // The first query the camera does not answer ends the poll, so an offline camera
                // costs one timeout per tick, not seven; the title is asked only when all queries
                // succeed.
                foreach (var query in new[] { "#O", "#D1", "#S", "#TAA", "#TAU", "#TAG", "#TAT" })
                    if (Ptz(query).Result == null) return;
                Camera("QID").Wait();
            }
            finally { _polling = 0; }
        }

        public void PowerOn() { Send("#O1"); }
        public void PowerOff() { Send("#O0"); }

        /// <summary>Presets 1 to 100 (the camera numbers them from 00).</summary>
        public void SetPreset(byte preset) { if (preset >= 1 && preset <= 100) Send($"#M{preset - 1:00}"); }
        public void RecallPreset(byte preset) { if (preset >= 1 && preset <= 100) Send($"#R{preset - 1:00}"); }
        public void ClearPreset(byte preset) { if (preset >= 1 && preset <= 100) Send($"#C{preset - 1:00}"); }

        /// <summary>
        /// Clamping to 1..49 keeps 50±speed between 01 and 99, so it always formats as two digits;
        /// 0 becomes 1 and 60 becomes 49.
        /// </summary>
        int Speed(ushort speed) { return Math.Clamp((int)speed, 1, 49); }
        /// <summary>
        /// PTS takes a two-digit pan value then a two-digit tilt value, with 50 meaning still; with
        /// PanTiltSpeed 25, Up sends "#PTS5075" and Left sends "#PTS2550".
        /// </summary>
        public void Up() { Send($"#PTS50{50 + Speed(PanTiltSpeed):00}"); }
        public void Down() { Send($"#PTS50{50 - Speed(PanTiltSpeed):00}"); }
        public void Left() { Send($"#PTS{50 - Speed(PanTiltSpeed):00}50"); }
        public void Right() { Send($"#PTS{50 + Speed(PanTiltSpeed):00}50"); }
        public void PanStop() { Send("#PTS5050"); }
        /// <summary>
        /// With ZoomSpeed 25, ZoomIn sends "#Z75" and ZoomOut sends "#Z25"; "#Z50" stops.
        /// </summary>
        public void ZoomIn() { Send($"#Z{50 + Speed(ZoomSpeed):00}"); }
        public void ZoomOut() { Send($"#Z{50 - Speed(ZoomSpeed):00}"); }
        public void ZoomStop() { Send("#Z50"); }

        /// <summary>A short focus move (near or far), then stop.</summary>
        public void FocusNear() { Focus("#F25"); }
        public void FocusFar() { Focus("#F75"); }

        void Focus(string move)
        {
            // The move, the 200 ms pause and the "#F50" stop form one link of the chain, so no
            // queued command can run between them; Unwrap makes the next link wait for the whole
            // inner task.
            lock (_lock) _sending = _sending.ContinueWith(async _ => { await Ptz(move); await Task.Delay(200); await Ptz("#F50"); }).Unwrap();
        }
        public void FocusAuto() { Send("#D11"); }
        public void FocusManual() { Send("#D10"); }

        public void AutoTrackingOn() { Send("#TAA1"); }
        public void AutoTrackingOff() { Send("#TAA0"); }
        public void AutoTrackingStart() { Send("#TAS1"); }
        public void AutoTrackingStop() { Send("#TAS0"); }
        public void AutoTrackingAutoStartOn() { Send("#TAU1"); }
        public void AutoTrackingAutoStartOff() { Send("#TAU0"); }
        /// <summary>
        /// The enum's numeric value is appended as decimal; a value of 2 sends "#TAG2".
        /// </summary>
        public void SetAutoTrackingAngle(AutoTrackingAngleState angle) { Send("#TAG" + (int)angle); }

        /// <summary>
        /// The tail of the command chain; each Send or Focus replaces it with a task that continues
        /// from it.
        /// </summary>
        Task _sending = Task.CompletedTask;

        /// <summary>Queues a command: commands reach the camera in the order they were given.</summary>
        void Send(string command)
        {
            // Request catches its own failures and returns null, so a failed command never faults
            // the chain and later commands still go out in order.
            lock (_lock) _sending = _sending.ContinueWith(_ => Ptz(command)).Unwrap();
        }

        Task<string> Ptz(string command) { return Request("aw_ptz", command); }
        Task<string> Camera(string command) { return Request("aw_cam", command); }

        /// <summary>Sends one command; applies and returns the answer, or null when the camera could not be reached.</summary>
        async Task<string> Request(string cgi, string command)
        {
            // EscapeDataString turns the leading "#" into "%23", so "#O1" is sent as cmd=%23O1.
            var url = $"http://{IpAddress}/cgi-bin/{cgi}?cmd={Uri.EscapeDataString(command)}&res=1";
            string answer;
            try
            {
                _classLogger?.Debug("Sending {Command}", command);
                using var response = await Http.GetAsync(url);
                // A 401 only sets PasswordError; it raises no ErrorReceived and does not apply an
                // answer.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    SetStatus(StatusCodes.PasswordError);
                    return null;
                }
                response.EnsureSuccessStatusCode();
                answer = (await response.Content.ReadAsStringAsync()).Trim();
            }
            catch (Exception ex)
            {
                _classLogger?.Error("Camera at {Address} not reached: {Error}", IpAddress, ex.Message);
                // ErrorReceived fires only on the first failure of a run; further failures while
                // already in ConnectionError are only logged.
                if (_status != StatusCodes.ConnectionError) ErrorReceived?.Invoke(this, new ErrorReceivedEventArgs(ex.Message));
                SetStatus(StatusCodes.ConnectionError);
                return null;
            }
            // Connected is set before Apply, so an "eR2" answer then moves the status to Busy, and
            // the next good answer moves it back.
            SetStatus(StatusCodes.Connected);
            Apply(answer);
            return answer;
        }

        void Apply(string answer)
        {
            _classLogger?.Verbose("Received {Answer}", answer);
            // Error answers leave the state untouched.
            if (answer.StartsWith("eR", StringComparison.OrdinalIgnoreCase))
            {
                if (answer.EndsWith("2")) SetStatus(StatusCodes.Busy);
                ErrorReceived?.Invoke(this, new ErrorReceivedEventArgs("Camera error " + answer));
                return;
            }
            CameraStateEventArgs changed = null;
            lock (_lock)
            {
                var before = _state.Copy();
                // Answers are matched by prefix. The tAS check for '0' must come before the
                // general tAS check, which treats any other digit as tracking. tAG and tAT cast
                // their digit straight to the enum, so "tAT2" gives status value 2. An "s" answer
                // is read as a number into LastPreset. Only "p1" or "p3" mean powered on, and "p0"
                // means off.
                if (answer.StartsWith("OID:")) _state.Title = answer.Substring(4);
                else if (answer.StartsWith("tAA") && answer.Length > 3) _state.IsAutoTrackingOn = answer[3] == '1';
                else if (answer.StartsWith("tAU") && answer.Length > 3) _state.IsAutoTrackingAutoStartOn = answer[3] == '1';
                else if (answer.StartsWith("tAG") && answer.Length > 3) _state.AutoTrackingAngle = (AutoTrackingAngleState)(answer[3] - '0');
                else if (answer.StartsWith("tAT") && answer.Length > 3) _state.AutoTrackingStatus = (AutoTrackingStatus)(answer[3] - '0');
                else if (answer.StartsWith("tAS") && answer.Length > 3 && answer[3] == '0') _state.AutoTrackingStatus = AutoTrackingStatus.NotTracking;
                else if (answer.StartsWith("tAS") && answer.Length > 3) _state.AutoTrackingStatus = AutoTrackingStatus.Tracking;
                else if (answer.StartsWith("d1") && answer.Length > 2) _state.IsAutoFocusOn = answer[2] == '1';
                else if (answer.StartsWith("s") && int.TryParse(answer.Substring(1), out var preset)) _state.LastPreset = preset;
                else if (answer == "p1" || answer == "p3") _state.IsPoweredOn = true;
                else if (answer == "p0") _state.IsPoweredOn = false;
                // A repeated answer, such as "p1" while already powered on, leaves the state equal
                // to the snapshot, so no event is raised; the event itself fires outside the lock.
                if (!_state.SameAs(before)) changed = _state.Copy();
            }
            if (changed != null) CameraStateChanged?.Invoke(this, changed);
        }

        void SetStatus(StatusCodes status)
        {
            // StatusChanged fires only on a real transition, so repeated successes or failures
            // raise it once.
            if (_status == status) return;
            _status = status;
            StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = status });
        }
    }
}
