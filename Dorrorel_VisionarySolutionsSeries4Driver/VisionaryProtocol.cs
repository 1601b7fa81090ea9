using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using Dorrorel_Core.Interfaces.Communications;
using Serilog;

namespace Dorrorel_VisionarySolutionsSeries4Driver
{
    /// <summary>
    /// The Visionary Series 4 text protocol, shared by the encoder/decoder drivers. Commands are lines
    /// "get &lt;section&gt;", "set &lt;section&gt; &lt;key&gt; &lt;value&gt;", "cec &lt;data&gt;", "ir &lt;data&gt;" ending in CR LF; the device
    /// answers a get or set with the section's state: its name on the first line, then "key=value" lines, and a blank
    /// line to end it. Polling asks for every section, at once and then every PollInterval, while the link is up.
    /// </summary>
    public class VisionaryProtocol
    {
        public static readonly string[] Sections = { "device", "ip", "stream", "audio", "audioinfo", "video", "videotiming", "videowall", "usb" };
        readonly IDorrorelCommunication _communication;
        readonly StringBuilder _received = new StringBuilder();
        Timer _pollTimer;
        bool _polling;

        public VisionaryProtocol(IDorrorelCommunication communication)
        {
            _communication = communication;
            _communication.DataReceived += (sender, args) => Receive(args.String);
            _communication.ConnectionChanged += (sender, args) => { if (args.IsConnected && _polling) Poll(); };
        }

        public ILogger ClassLogger { get; set; } = Log.Logger;
        static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(10);
        /// <summary>The sections a poll asks for (all by default).</summary>
        public string[] PollSections { get; set; } = Sections;

        /// <summary>A section's state as the device reported it (section name, key/value pairs).</summary>
        public event Action<string, IDictionary<string, string>> SectionReceived;

        public void Register() { _communication.Connect(); }

        public void Unregister()
        {
            DisablePolling();
            _communication.Disconnect();
        }

        public void EnablePolling()
        {
            _polling = true;
            _pollTimer?.Dispose();
            _pollTimer = new Timer(_ => { if (_communication.IsConnected) Poll(); }, null, TimeSpan.Zero, PollInterval);
        }

        public void DisablePolling()
        {
            _polling = false;
            _pollTimer?.Dispose();
            _pollTimer = null;
        }

        public void Poll()
        {
            foreach (var section in PollSections) Send("get " + section);
        }

        public void Set(string section, string key, object value)
        {
            Send($"set {section} {key} {Format(value)}");
        }

        /// <summary>Puts the unit in a video wall of maxColumns x maxRows at (column, row) and turns the wall on.</summary>
        public void ActivateVideoWall(ushort maxColumns, ushort maxRows, ushort column, ushort row)
        {
            Set("videowall", "MaxColumns", maxColumns);
            Set("videowall", "MaxRows", maxRows);
            Set("videowall", "Column", column);
            Set("videowall", "Row", row);
            Set("videowall", "Enabled", true);
        }

        public void Send(string command)
        {
            ClassLogger?.Debug("Sending {Command}", command);
            _communication.Send(command + "\r\n");
        }

        static string Format(object value)
        {
            return value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        void Receive(string data)
        {
            string[] blocks;
            lock (_received)
            {
                _received.Append(data.Replace("\r", ""));
                var text = _received.ToString();
                var end = text.LastIndexOf("\n\n", StringComparison.Ordinal);
                if (end < 0) return;
                blocks = text.Substring(0, end).Split("\n\n");
                _received.Remove(0, end + 2);
            }
            foreach (var block in blocks)
            {
                var lines = block.Trim('\n').Split('\n');
                var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (var i = 1; i < lines.Length; i++)
                {
                    var eq = lines[i].IndexOf('=');
                    if (eq > 0) values[lines[i].Substring(0, eq).Trim()] = lines[i].Substring(eq + 1);
                }
                var section = lines[0].Trim().ToLowerInvariant();
                if (Array.IndexOf(Sections, section) < 0)
                {
                    ClassLogger?.Warning("Unknown reply: {Reply}", block);
                    continue;
                }
                ClassLogger?.Debug("Received {Section}: {@Values}", section, values);
                try { SectionReceived?.Invoke(section, values); }
                catch (Exception ex) { ClassLogger?.Error("Handling {Section} failed: {Error}", section, ex.Message); }
            }
        }

        /// <summary>Sets each public settable property of target whose name is a key: text, numbers, true/false (or 1/0), enum names.</summary>
        public static T Fill<T>(IDictionary<string, string> values, T target)
        {
            foreach (var property in typeof(T).GetProperties())
            {
                if (!property.CanWrite || !values.TryGetValue(property.Name, out var text)) continue;
                var type = property.PropertyType;
                object value;
                if (type == typeof(string)) value = text;
                else if (type == typeof(bool)) value = text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                else if (type.IsEnum) { if (!Enum.TryParse(type, text, true, out value)) continue; }
                else { try { value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture); } catch (Exception) { continue; } }
                property.SetValue(target, value);
            }
            return target;
        }
    }
}
