/*
 * Drives a Blu-ray player with text commands and tracks its power, transport and time. Commands
 * are written through Send without waiting for replies. Received text is split into lines on CR or
 * LF, and only lines with the "!7" prefix reach Handle. Power replies update a nullable power
 * state, while status and time replies fill one shared status object whose copies are raised as
 * events. A timer, when enabled, sends status and time queries only while connected and powered
 * on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Serilog;

namespace Dorrorel_TascamBdmp4KBluRayDriver
{
    public enum PowerStatus { On, Off, PoweringOn, PoweringOff }

    public class PowerStatusChangedEventArgs : EventArgs
    {
        public PowerStatus? PowerStatus { get; set; }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public TimeSpan? TimeElapsed { get; set; }
        public TimeSpan? TimeRemaining { get; set; }
        public ushort ChapterCount { get; set; }
        public ushort ChapterCurrent { get; set; }
        public ushort TitleCount { get; set; }
        public ushort TitleCurrent { get; set; }
        public string MediaStatus { get; set; } = "";
        public string TransportStatus { get; set; } = "";
    }

    /// <summary>
    /// A Blu-ray player on its ASCII control commands ("!7" + command + CR, answers the same way):
    /// PWR01/PWR00/PWRQ power, ST + transport + media (asked with STQ), TM + title, titles, chapter, chapters,
    /// elapsed and remaining hhmmss (asked with TMQ), transport and tray commands, KEY + remote key.
    /// On connection it asks for power and status; with EnableElapsedTimePolling it asks for status and time every
    /// PollInterval ms. PowerOn first wakes the player by Wake-on-LAN when its MAC address is set.
    /// </summary>
    public class TascamBdmp4KBluRayDriver : IDorrorelLogger, IDorrorelRegistration
    {
        /// <summary>
        /// Two-letter reply codes mapped to names; a code not listed is passed on as its raw two
        /// letters.
        /// </summary>
        static readonly Dictionary<string, string> Transports = new Dictionary<string, string>
            { ["PL"] = "Play", ["PA"] = "Pause", ["ST"] = "Stop", ["FF"] = "FastForward", ["FR"] = "FastRewind" };
        static readonly Dictionary<string, string> Media = new Dictionary<string, string>
            { ["NO"] = "NoDisc", ["BD"] = "BD", ["DV"] = "DVD", ["CD"] = "CD", ["OP"] = "TrayOpen" };

        readonly IDorrorelCommunication _communication;
        /// <summary>
        /// When no sender is given, the driver makes its own.
        /// </summary>
        readonly WakeOnLanSender _wakeOnLan;
        readonly StringBuilder _buffer = new StringBuilder();
        /// <summary>
        /// Accumulates both halves of the status; ST and TM replies each update only their own
        /// fields, so every event carries the latest of both.
        /// </summary>
        readonly StatusChangedEventArgs _status = new StatusChangedEventArgs();
        ILogger _classLogger = Log.Logger.ForContext<TascamBdmp4KBluRayDriver>();
        Timer _poll;
        bool _polling;

        public TascamBdmp4KBluRayDriver(IDorrorelCommunication communication, WakeOnLanSender wakeOnLan)
        {
            _communication = communication;
            _wakeOnLan = wakeOnLan ?? new WakeOnLanSender();
            // Hooked in the constructor, so replies are handled whether or not Register has been
            // called.
            _communication.DataReceived += OnDataReceived;
            // Each connection asks for power first, then transport and media status.
            _communication.ConnectionChanged += (s, e) => { if (e.IsConnected) { Send("PWRQ"); Send("STQ"); } };
        }

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext<TascamBdmp4KBluRayDriver>();
        }

        public string WakeOnLanMacAddress { get; set; }
        const int PollInterval = 1000;

        public bool EnableElapsedTimePolling
        {
            get => _polling;
            set
            {
                _polling = value;
                // The first tick comes at once, then every 1000 ms; enabling again while a timer
                // exists keeps that timer.
                if (value) _poll = _poll ?? new Timer(_ => Poll(), null, 0, PollInterval);
                else { _poll?.Dispose(); _poll = null; }
            }
        }

        /// <summary>
        /// Null until a power command or reply sets it; Poll sends nothing unless it is On.
        /// </summary>
        PowerStatus? _power;

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<PowerStatusChangedEventArgs> PowerStatusChanged;

        public void Register() { _communication.Connect(); }
        /// <summary>
        /// Polling is switched off here, so it must be enabled again after the next Register.
        /// </summary>
        public void Unregister() { EnableElapsedTimePolling = false; _communication.Disconnect(); }

        public void PowerOn()
        {
            if (!string.IsNullOrEmpty(WakeOnLanMacAddress))
            {
                // A failed wake is only logged, and PWR01 is still sent.
                try { _wakeOnLan.Wake(WakeOnLanMacAddress); }
                catch (Exception ex) { ClassLogger?.Error("Wake-on-LAN failed: {Error}", ex.Message); }
            }
            // PoweringOn is reported at once; On follows only when the player replies PWR01, and
            // only then does polling send queries.
            SetPower(PowerStatus.PoweringOn);
            Send("PWR01");
        }

        public void PowerOff() { SetPower(PowerStatus.PoweringOff); Send("PWR00"); }

        public void Press0() => Send("KEY0");
        public void Press1() => Send("KEY1");
        public void Press2() => Send("KEY2");
        public void Press3() => Send("KEY3");
        public void Press4() => Send("KEY4");
        public void Press5() => Send("KEY5");
        public void Press6() => Send("KEY6");
        public void Press7() => Send("KEY7");
        public void Press8() => Send("KEY8");
        public void Press9() => Send("KEY9");
        public void PressBack() => Send("KEYBK");
        public void PressBlue() => Send("KEYBL");
        public void PressDownArrow() => Send("KEYDN");
        public void PressExit() => Send("KEYEX");
        public void PressGreen() => Send("KEYGR");
        public void PressGuide() => Send("KEYTM");
        public void PressHome() => Send("KEYHM");
        public void PressInfo() => Send("KEYIF");
        public void PressLeftArrow() => Send("KEYLT");
        public void PressMenu() => Send("KEYMN");
        public void PressOk() => Send("KEYOK");
        public void PressOptionMenu() => Send("KEYOP");
        public void PressPageDown() => Send("KEYPD");
        public void PressPageUp() => Send("KEYPU");
        public void PressRed() => Send("KEYRD");
        public void PressRightArrow() => Send("KEYRT");
        public void PressUpArrow() => Send("KEYUP");
        public void PressYellow() => Send("KEYYL");
        public void PressPlay() => Send("PLY");
        public void PressPause() => Send("PAS");
        public void PressStop() => Send("STP");
        public void PressFastForward() => Send("SCF");
        public void PressFastRewind() => Send("SCR");
        public void PressTrackNext() => Send("SKF");
        public void PressTrackPrevious() => Send("SKR");
        public void PressOpenTray() => Send("OPN");
        public void PressCloseTray() => Send("CLS");

        void Poll()
        {
            // Also skips while power is null, PoweringOn, PoweringOff or Off.
            if (!_communication.IsConnected || _power != PowerStatus.On) return;
            Send("STQ");
            Send("TMQ");
        }

        void Send(string command)
        {
            ClassLogger?.Debug("Sending {Command}", command);
            _communication.Send("!7" + command + "\r");
        }

        void OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            var replies = new List<string>();
            lock (_buffer)
            {
                _buffer.Append(e.String);
                int end;
                // A CR LF pair yields an empty line after the CR, which lacks the "!7" prefix and
                // is dropped.
                while ((end = _buffer.ToString().IndexOfAny(new[] { '\r', '\n' })) >= 0)
                {
                    replies.Add(_buffer.ToString(0, end));
                    _buffer.Remove(0, end + 1);
                }
            }
            // The "!7" prefix is removed before parsing; other lines are ignored.
            foreach (var r in replies) if (r.StartsWith("!7")) Handle(r.Substring(2));
        }

        void Handle(string reply)
        {
            ClassLogger?.Debug("Received {Reply}", reply);
            if (reply == "PWR01") SetPower(PowerStatus.On);
            else if (reply == "PWR00") SetPower(PowerStatus.Off);
            else if (reply.StartsWith("ST") && reply.Length >= 6)
            {
                // "STPLBD" gives Play and BD; "STXXBD" gives transport "XX" and media BD.
                _status.TransportStatus = Transports.TryGetValue(reply.Substring(2, 2), out var t) ? t : reply.Substring(2, 2);
                _status.MediaStatus = Media.TryGetValue(reply.Substring(4, 2), out var m) ? m : reply.Substring(4, 2);
                StatusChanged?.Invoke(this, Copy());
            }
            else if (reply.StartsWith("TM") && reply.Length >= 24
                     && ushort.TryParse(reply.Substring(2, 2), out var title) && ushort.TryParse(reply.Substring(4, 2), out var titles)
                     && ushort.TryParse(reply.Substring(6, 3), out var chapter) && ushort.TryParse(reply.Substring(9, 3), out var chapters))
            {
                // The reply is TM, title (2), titles (2), chapter (3), chapters (3), elapsed (6)
                // and remaining (6). "TM0105003012001523013500" gives title 1 of 5, chapter 3 of
                // 12, 00:15:23 elapsed and 01:35:00 remaining.
                _status.TitleCurrent = title;
                _status.TitleCount = titles;
                _status.ChapterCurrent = chapter;
                _status.ChapterCount = chapters;
                _status.TimeElapsed = Time(reply.Substring(12, 6));
                _status.TimeRemaining = Time(reply.Substring(18, 6));
                StatusChanged?.Invoke(this, Copy());
            }
        }

        static TimeSpan? Time(string hhmmss)
        {
            // A field that does not parse as a whole number gives null, which also keeps the
            // int.Parse calls below from throwing.
            if (!int.TryParse(hhmmss, out _)) return null;
            return new TimeSpan(int.Parse(hhmmss.Substring(0, 2)), int.Parse(hhmmss.Substring(2, 2)), int.Parse(hhmmss.Substring(4, 2)));
        }

        StatusChangedEventArgs Copy()
        {
            // Each event gets a new object, so a handler keeps its values even as _status changes.
            return new StatusChangedEventArgs
            {
                TimeElapsed = _status.TimeElapsed, TimeRemaining = _status.TimeRemaining,
                ChapterCount = _status.ChapterCount, ChapterCurrent = _status.ChapterCurrent,
                TitleCount = _status.TitleCount, TitleCurrent = _status.TitleCurrent,
                MediaStatus = _status.MediaStatus, TransportStatus = _status.TransportStatus
            };
        }

        void SetPower(PowerStatus status)
        {
            // PowerStatusChanged fires only when the state changes.
            if (_power == status) return;
            _power = status;
            PowerStatusChanged?.Invoke(this, new PowerStatusChangedEventArgs { PowerStatus = status });
        }
    }
}
