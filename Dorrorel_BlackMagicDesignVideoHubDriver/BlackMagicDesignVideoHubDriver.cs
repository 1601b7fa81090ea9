/*
 * Drives the hub over a text link. Register subscribes to incoming data and connects.
 * OnDataReceived gathers text in _buffer, cuts it into blocks that end at a blank line, and hands
 * each block to Handle, which dispatches on the header line. ACK and NAK complete the pending
 * request, the device block raises DeviceInfoUpdated, and label, lock and routing blocks raise one
 * event per port line. Requests run one at a time through the semaphore, and each waits up to
 * ReplyTimeout for its reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Serilog;

namespace Dorrorel_BlackMagicDesignVideoHubDriver
{
    /// <summary>
    /// A video hub on its Ethernet text protocol: blocks of "HEADER:" + lines + a blank line both ways. The hub sends
    /// its status blocks on connection and after every change; each request is answered "ACK" or "NAK". Ports are
    /// 0-based here as on the hub.
    /// </summary>
    public class BlackMagicDesignVideoHubDriver : IDorrorelLogger, IDorrorelRegistration
    {
        readonly IDorrorelCommunication _communication;
        /// <summary>
        /// Holds text that no blank line has closed yet. It is locked because data events may
        /// overlap.
        /// </summary>
        readonly StringBuilder _buffer = new StringBuilder();
        /// <summary>
        /// There is a single permit because ACK and NAK name no request, so only one request may
        /// wait for a reply.
        /// </summary>
        readonly SemaphoreSlim _oneRequest = new SemaphoreSlim(1, 1);
        ILogger _classLogger = Log.Logger.ForContext<BlackMagicDesignVideoHubDriver>();
        /// <summary>
        /// The waiting request's completion source, or null when none waits, in which case ACK and
        /// NAK are ignored.
        /// </summary>
        TaskCompletionSource<bool> _reply;

        public BlackMagicDesignVideoHubDriver(IDorrorelCommunication communication) { _communication = communication; }

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext<BlackMagicDesignVideoHubDriver>();
        }

        /// <summary>How long a request waits for ACK or NAK, in ms.</summary>
        const int ReplyTimeout = 2000;

        public event EventHandler<DeviceInfoUpdatedEventArgs> DeviceInfoUpdated;
        public event EventHandler<LabelChangedEventArgs> InputLabelChanged;
        public event EventHandler<LabelChangedEventArgs> OutputLabelChanged;
        public event EventHandler<LockChangedEventArgs> OutputLockChanged;
        public event EventHandler<RoutingChangedEventArgs> OutputRoutingChanged;

        public void Register()
        {
            // Removing the handler before adding it keeps repeated Register calls from attaching
            // it twice.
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
        /// The hub expects "output input" on each line. For example, SetRouteAsync(2, 5) sends
        /// "VIDEO OUTPUT ROUTING:\n5 2\n", and Request adds the closing blank line.
        /// </summary>
        public Task SetRouteAsync(ushort input, ushort output) { return Request("VIDEO OUTPUT ROUTING:\n" + output + " " + input + "\n"); }
        /// <summary>
        /// O claims the lock for this link, U releases it, and F forces a release.
        /// </summary>
        public Task LockOutputAsync(ushort output) { return Request("VIDEO OUTPUT LOCKS:\n" + output + " O\n"); }
        public Task UnlockOutputAsync(ushort output) { return Request("VIDEO OUTPUT LOCKS:\n" + output + " U\n"); }
        public Task ForceUnlockOutputAsync(ushort output) { return Request("VIDEO OUTPUT LOCKS:\n" + output + " F\n"); }
        public Task SetInputLabelAsync(ushort input, string label) { return Request("INPUT LABELS:\n" + input + " " + Clean(label) + "\n"); }
        public Task SetOutputLabelAsync(ushort output, string label) { return Request("OUTPUT LABELS:\n" + output + " " + Clean(label) + "\n"); }

        /// <summary>Asks for one whole status block ("VIDEOHUB DEVICE", "INPUT LABELS", ...): the hub answers ACK and the block.</summary>
        public Task RequestStatusDumpAsync(string header) { return Request(header.TrimEnd(':') + ":\n"); }

        /// <summary>
        /// A newline would end the label's line early, so CR is dropped and LF becomes a space; a
        /// null label is sent as empty.
        /// </summary>
        static string Clean(string label) { return (label ?? "").Replace("\r", "").Replace("\n", " "); }

        /// <summary>Sends one block and waits for its ACK (true) or NAK (false); one request at a time.</summary>
        async Task<bool> Request(string block)
        {
            // A second caller waits here until the first request's ACK, NAK or timeout.
            await _oneRequest.WaitAsync();
            try
            {
                // RunContinuationsAsynchronously keeps the rest of this method from running inline
                // on the receive thread when OnDataReceived sets the result.
                var reply = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Set before sending, so a reply that arrives quickly still finds it.
                _reply = reply;
                ClassLogger?.Debug("Sending [{Block}]", block.Replace("\n", "\\n"));
                // The extra newline turns the block's final line ending into the blank line that
                // closes the block.
                await _communication.SendAsync(block + "\n");
                // A timeout returns false just as a NAK does; only the logged message tells the
                // two apart.
                if (await Task.WhenAny(reply.Task, Task.Delay(ReplyTimeout)) != reply.Task)
                {
                    ClassLogger?.Warning("No reply to [{Block}]", block.Replace("\n", "\\n"));
                    return false;
                }
                if (!reply.Task.Result) ClassLogger?.Warning("The hub refused [{Block}]", block.Replace("\n", "\\n"));
                return reply.Task.Result;
            }
            finally
            {
                // Cleared before the permit is released, so a reply that arrives between requests
                // is ignored.
                _reply = null;
                _oneRequest.Release();
            }
        }

        void OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            var blocks = new List<string>();
            lock (_buffer)
            {
                // Stripping CR turns CRLF into LF, so a blank line is always "\n\n".
                _buffer.Append(e.String.Replace("\r", ""));
                int end;
                // Each pass cuts off the text before the first blank line. For example,
                // "ACK\n\nINPUT LABELS:\n0 Cam" yields "ACK" and leaves the label block waiting
                // for its blank line.
                while ((end = _buffer.ToString().IndexOf("\n\n", StringComparison.Ordinal)) >= 0)
                {
                    blocks.Add(_buffer.ToString(0, end));
                    _buffer.Remove(0, end + 2);
                }
                while (_buffer.Length > 0 && _buffer[0] == '\n') _buffer.Remove(0, 1);
            }
            // Blocks are handled after the lock is released, so event handlers never run while the
            // buffer is locked.
            foreach (var b in blocks) Handle(b.TrimStart('\n'));
        }

        void Handle(string block)
        {
            var lines = block.Split('\n');
            var header = lines[0].Trim();
            ClassLogger?.Verbose("Block {Header} ({Count} lines)", header, lines.Length - 1);
            switch (header)
            {
                // ACK and NAK are one-line blocks, and with no request waiting, they do nothing.
                case "ACK": _reply?.TrySetResult(true); return;
                case "NAK": _reply?.TrySetResult(false); return;
                case "VIDEOHUB DEVICE:": DeviceBlock(lines); return;
            }
            for (int i = 1; i < lines.Length; i++)
            {
                var line = lines[i];
                var space = line.IndexOf(' ');
                if (space < 0 || !int.TryParse(line.Substring(0, space), out var port)) continue;
                var value = line.Substring(space + 1);
                switch (header)
                {
                    case "INPUT LABELS:":
                        InputLabelChanged?.Invoke(this, new LabelChangedEventArgs { Port = port, Label = value }); break;
                    case "OUTPUT LABELS:":
                        OutputLabelChanged?.Invoke(this, new LabelChangedEventArgs { Port = port, Label = value }); break;
                    case "VIDEO OUTPUT LOCKS:":
                        // "O" is Owned and "L" is Locked; anything else, including "U", counts as
                        // Unlocked.
                        var status = value.Trim() == "O" ? LockStatus.Owned : value.Trim() == "L" ? LockStatus.Locked : LockStatus.Unlocked;
                        OutputLockChanged?.Invoke(this, new LockChangedEventArgs { OutputPort = port, Status = status }); break;
                    case "VIDEO OUTPUT ROUTING:":
                        // A line whose input is not a number raises no routing event.
                        if (int.TryParse(value.Trim(), out var input))
                            OutputRoutingChanged?.Invoke(this, new RoutingChangedEventArgs { InputPort = input, OutputPort = port });
                        break;
                }
            }
        }

        /// <summary>
        /// Splits each line at the first ": ", so the header line, which has no space after its
        /// colon, is skipped. A missing key leaves its default: counts 0, names empty, and Presence
        /// at its first member, Present.
        /// </summary>
        void DeviceBlock(string[] lines)
        {
            var info = new DeviceInfoUpdatedEventArgs();
            foreach (var line in lines)
            {
                var colon = line.IndexOf(": ", StringComparison.Ordinal);
                if (colon < 0) continue;
                var key = line.Substring(0, colon);
                var value = line.Substring(colon + 2).Trim();
                switch (key)
                {
                    case "Device present":
                        // "true" means Present and "needs_update" means NeedsUpdate; any other
                        // text means NotPresent.
                        info.Presence = value == "true" ? Presence.Present : value == "needs_update" ? Presence.NeedsUpdate : Presence.NotPresent; break;
                    case "Model name": info.ModelName = value; break;
                    case "Friendly name": info.FriendlyName = value; break;
                    case "Unique ID": info.UniqueId = value; break;
                    // A count that cannot be parsed is reported as 0, because TryParse sets its
                    // output to 0 on failure.
                    case "Video inputs": int.TryParse(value, out var inputs); info.VideoInputCount = inputs; break;
                    case "Video outputs": int.TryParse(value, out var outputs); info.VideoOutputCount = outputs; break;
                }
            }
            DeviceInfoUpdated?.Invoke(this, info);
        }
    }
}
