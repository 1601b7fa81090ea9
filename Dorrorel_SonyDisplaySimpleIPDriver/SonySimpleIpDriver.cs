/*
 * Controls a display with fixed-width text frames and follows its state. Every outgoing frame
 * records its type in a per-function queue. Each answer removes the oldest entry for its function,
 * which tells enquiry answers, whose values are used, apart from control acknowledgements, which
 * are ignored because the display reports the change by notification. Incoming text is buffered
 * and split at LF, and each frame is parsed; enquiry answers and notifications update the mute
 * properties and raise the matching event. The queues are emptied on every connection change, and
 * a new connection asks again for all states.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Destinations;
using Dorrorel_Core.Interfaces.Global;
using Serilog;

namespace Dorrorel_SonyDisplaySimpleIPDriver
{
    public class DestinationAudioFunctionsChangedEventArgs : EventArgs
    {
        public bool AudioIsMuted { get; set; }
        public int AudioLevel { get; set; }
    }

    public class DestinationInputStateChangedEventArgs : EventArgs
    {
        public DestinationInputs ActiveInput { get; set; }
    }

    public class DestinationStateChangedEventArgs : EventArgs
    {
        public DestinationPowerState PowerState { get; set; }
    }

    public class DestinationVideoFunctionsChangedEventArgs : EventArgs
    {
        public bool VideoIsMuted { get; set; }
    }

    /// <summary>
    /// A display on its simple IP control protocol: 24-byte frames "*S" + type (C control, E enquiry, A answer,
    /// N notify) + function (POWR, VOLU, AMUT, PMUT, INPT) + 16-character parameter + LF. On connection it asks for
    /// every state; answers to these enquiries and the display's notifications of changes drive the events.
    /// </summary>
    public class SonySimpleIpDriver : IDorrorelLogger, IDorrorelRegistration
    {
        /// <summary>
        /// Sixteen '#' fill the parameter field of an enquiry.
        /// </summary>
        const string Query = "################";
        readonly IDorrorelCommunication _communication;
        readonly StringBuilder _buffer = new StringBuilder();
        /// <summary>
        /// For each function, the types ('C' or 'E') sent and not yet answered, oldest first.
        /// </summary>
        readonly Dictionary<string, Queue<char>> _pending = new Dictionary<string, Queue<char>>();
        ILogger _classLogger = Log.Logger.ForContext<SonySimpleIpDriver>();
        /// <summary>
        /// The last volume is kept so mute events can carry the level, and volume events the mute
        /// state.
        /// </summary>
        int _audioLevel;

        public SonySimpleIpDriver(IDorrorelCommunication communication)
        {
            _communication = communication;
            // Clearing on connect and disconnect alike keeps answers to frames sent on an earlier
            // link from matching new entries.
            _communication.ConnectionChanged += (s, e) => { lock (_pending) _pending.Clear(); if (e.IsConnected) RequestAll(); };
        }

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext<SonySimpleIpDriver>();
        }

        public bool AudioIsMuted { get; private set; }
        public bool VideoIsMuted { get; private set; }

        public event EventHandler<DestinationAudioFunctionsChangedEventArgs> DestinationAudioFunctionsChanged;
        public event EventHandler<DestinationInputStateChangedEventArgs> DestinationInputStateChanged;
        public event EventHandler<DestinationStateChangedEventArgs> DestinationStateChanged;
        public event EventHandler<DestinationVideoFunctionsChangedEventArgs> DestinationVideoFunctionsChanged;

        public void Register()
        {
            _communication.DataReceived -= OnDataReceived;
            _communication.DataReceived += OnDataReceived;
            _communication.Connect();
        }

        public void Unregister()
        {
            _communication.DataReceived -= OnDataReceived;
            _communication.Disconnect();
        }

        /// <summary>
        /// Number(1) gives "0000000000000001", filling the 16-character field.
        /// </summary>
        public void PowerOn() { Control("POWR", Number(1)); }
        public void PowerOff() { Control("POWR", Number(0)); }
        public void SetAudioLevel(ushort level) { Control("VOLU", Number(level)); }
        public void SetAudioMute(bool mute) { Control("AMUT", Number(mute ? 1 : 0)); }
        public void SetVideoMute(bool mute) { Control("PMUT", Number(mute ? 1 : 0)); }

        /// <summary>Input parameter: type (1 = HDMI) in the first 8 digits, number in the last 8.</summary>
        public void SetInput(DestinationInputs input) { Control("INPT", (1).ToString("D8") + ((int)input + 1).ToString("D8")); }

        static string Number(long n) { return n.ToString("D16"); }

        void RequestAll()
        {
            foreach (var f in new[] { "POWR", "VOLU", "AMUT", "PMUT", "INPT" }) Send('E', f, Query);
        }

        /// <summary>A control command: the display answers it with zeros (F's when refused) and notifies the change.</summary>
        void Control(string function, string parameter) { Send('C', function, parameter); }

        void Send(char type, string function, string parameter)
        {
            lock (_pending)
            {
                // A queue is created the first time a function is sent.
                if (!_pending.TryGetValue(function, out var q)) _pending[function] = q = new Queue<char>();
                q.Enqueue(type);
            }
            // For example, "*SCPOWR0000000000000001" plus LF is 2+1+4+16+1 = 24 characters.
            var frame = "*S" + type + function + parameter + "\n";
            ClassLogger?.Debug("Sending {Frame}", frame.TrimEnd());
            _communication.Send(frame);
        }

        void OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            var frames = new List<string>();
            lock (_buffer)
            {
                _buffer.Append(e.String);
                int end;
                // One receive may hold several frames; text after the last LF stays buffered.
                while ((end = _buffer.ToString().IndexOf('\n')) >= 0)
                {
                    frames.Add(_buffer.ToString(0, end));
                    _buffer.Remove(0, end + 1);
                }
            }
            foreach (var f in frames) Handle(f);
        }

        void Handle(string frame)
        {
            var start = frame.IndexOf("*S", StringComparison.Ordinal);
            // Bytes before "*S" are skipped; "*S", type, function and parameter need 23
            // characters, since the LF was already removed.
            if (start < 0 || frame.Length - start < 23) { ClassLogger?.Warning("Unknown frame [{Frame}]", frame); return; }
            var type = frame[start + 2];
            var function = frame.Substring(start + 3, 4);
            var parameter = frame.Substring(start + 7, 16);
            ClassLogger?.Debug("Received {Type} {Function} {Parameter}", type, function, parameter);
            if (type == 'A')
            {
                char asked = 'E';
                // An answer with no queued entry counts as an enquiry answer.
                lock (_pending) if (_pending.TryGetValue(function, out var q) && q.Count > 0) asked = q.Dequeue();
                // A refusal still removes its queue entry first, so later answers stay matched to
                // their frames.
                if (parameter == "FFFFFFFFFFFFFFFF") { ClassLogger?.Error("The display refused {Function}", function); return; }
                // Control acknowledgements are dropped; the display's 'N' notification carries the
                // new value.
                if (asked != 'E') return;
            }
            else if (type != 'N') return;
            // A parameter that is not a number, such as the '#' query, is dropped.
            if (!long.TryParse(parameter, out var value)) return;
            switch (function)
            {
                case "POWR":
                    DestinationStateChanged?.Invoke(this, new DestinationStateChangedEventArgs
                        { PowerState = value == 1 ? DestinationPowerState.PoweredOn : DestinationPowerState.PoweredOff });
                    break;
                case "VOLU":
                    _audioLevel = (int)value;
                    DestinationAudioFunctionsChanged?.Invoke(this, new DestinationAudioFunctionsChangedEventArgs { AudioIsMuted = AudioIsMuted, AudioLevel = _audioLevel });
                    break;
                case "AMUT":
                    AudioIsMuted = value == 1;
                    DestinationAudioFunctionsChanged?.Invoke(this, new DestinationAudioFunctionsChangedEventArgs { AudioIsMuted = AudioIsMuted, AudioLevel = _audioLevel });
                    break;
                case "PMUT":
                    VideoIsMuted = value == 1;
                    DestinationVideoFunctionsChanged?.Invoke(this, new DestinationVideoFunctionsChangedEventArgs { VideoIsMuted = VideoIsMuted });
                    break;
                case "INPT":
                    // The first 8 digits are the type and the last 8 the number.
                    // "0000000100000003" is 100000003, so type 1 and number 3 become input index
                    // 2; anything other than type 1 with number 1-4 is ignored.
                    var inputType = value / 100000000;
                    var number = (int)(value % 100000000);
                    if (inputType == 1 && number >= 1 && number <= 4)
                        DestinationInputStateChanged?.Invoke(this, new DestinationInputStateChangedEventArgs { ActiveInput = (DestinationInputs)(number - 1) });
                    break;
            }
        }
    }
}
