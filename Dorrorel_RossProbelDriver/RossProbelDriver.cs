/*
 * Routes and reads a video router's crosspoints and names over a byte stream. Route and
 * Interrogate build the data bytes, and SendMessage frames them with DLE stuffing, a byte count
 * and a checksum; a one-permit semaphore and a pause space outgoing messages. Incoming text is
 * turned back into bytes and buffered. Acknowledgements are removed from the buffer, and complete
 * frames are cut out and unstuffed. Handle checks each frame, acknowledges it and updates the
 * tally and name tables, which feed DestinationChanged and SourceChanged. Register hooks the
 * receive handler and connects, and each later connection runs Interrogate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Serilog;

namespace Dorrorel_RossProbelDriver
{
    public class DestinationChangedEventArgs : EventArgs
    {
        public ushort Id { get; set; }
        public ushort CurrentSource { get; set; }
        public string Name { get; set; } = "";
    }

    public class SourceChangedEventArgs : EventArgs
    {
        public ushort Id { get; set; }
        public string Name { get; set; } = "";
    }

    /// <summary>
    /// A video router on the SW-P-08 protocol: messages DLE STX, data (DLE doubled), byte count, checksum (two's
    /// complement of data and count), DLE ETX, acknowledged by DLE ACK / DLE NAK. Used: crosspoint interrogate (01),
    /// connect (02), tally (03), connected (04), source and destination name requests (64h, 66h) and their answers
    /// (6Ah, 6Bh, 8-character names). Ids are 1-based here (0-based on the wire); source 0 routes BlankingSource.
    /// On connection it asks for the names and the tally of every destination; tallies drive DestinationChanged.
    /// </summary>
    public class RossProbelDriver : IDorrorelLogger, IDorrorelRegistration
    {
        /// <summary>
        /// Framing control bytes; a data byte equal to Dle is sent twice so it cannot be read as
        /// the start of a control pair.
        /// </summary>
        const byte Dle = 0x10, Stx = 0x02, Etx = 0x03, Ack = 0x06, Nak = 0x15;
        readonly IDorrorelCommunication _communication;
        /// <summary>
        /// Received bytes kept across DataReceived calls until a whole frame has arrived; it is
        /// locked on itself.
        /// </summary>
        readonly List<byte> _buffer = new List<byte>();
        /// <summary>
        /// One permit: one frame and its following pause are in progress at a time, whether from
        /// Route or Interrogate.
        /// </summary>
        readonly SemaphoreSlim _oneMessage = new SemaphoreSlim(1, 1);
        readonly Dictionary<ushort, string> _sourceNames = new Dictionary<ushort, string>();
        readonly Dictionary<ushort, string> _destinationNames = new Dictionary<ushort, string>();
        /// <summary>
        /// Destination id to the source routed to it, both 1-based, filled from tally and connected
        /// messages.
        /// </summary>
        readonly Dictionary<ushort, ushort> _tally = new Dictionary<ushort, ushort>();
        ILogger _classLogger = Log.Logger.ForContext<RossProbelDriver>();

        public RossProbelDriver(IDorrorelCommunication communication)
        {
            _communication = communication;
            // Subscribed once here, so every change to connected, including reconnects, runs
            // Interrogate again on the thread pool.
            _communication.ConnectionChanged += (s, e) => { if (e.IsConnected) Task.Run(Interrogate); };
        }

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext<RossProbelDriver>();
        }

        /// <summary>The router level (0-15) the crosspoints are made on; the matrix is 0.</summary>
        public ushort Level { get; set; }
        /// <summary>
        /// With the default 0, Route(0, d) becomes source 0 and is rejected as out of range.
        /// </summary>
        public ushort BlankingSource { get; set; }
        public ushort MaximumSources { get; set; } = 16;
        public ushort MaximumDestinations { get; set; } = 16;
        /// <summary>Pause after each message, in ms.</summary>
        public ushort WaitBetweenMessages { get; set; } = 50;

        public event EventHandler<DestinationChangedEventArgs> DestinationChanged;
        public event EventHandler<SourceChangedEventArgs> SourceChanged;

        public void Register()
        {
            _communication.DataReceived -= OnDataReceived;
            // Removing before adding keeps a single handler when Register is called more than
            // once.
            _communication.DataReceived += OnDataReceived;
            _communication.Connect();
        }

        public void Unregister()
        {
            _communication.DataReceived -= OnDataReceived;
            _communication.Disconnect();
        }

        /// <summary>Routes a source (0 = BlankingSource) to a destination, both 1-based; out-of-range ids are dropped.</summary>
        public void Route(ushort source, ushort destination)
        {
            if (source == 0) source = BlankingSource;
            if (source < 1 || source > MaximumSources || destination < 1 || destination > MaximumDestinations)
            {
                ClassLogger?.Error("Route {Source} to {Destination} is out of range", source, destination);
                return;
            }
            // Ids go out 0-based and split by 128. Source 200 to destination 3 gives s=199 and
            // d=2, so the bytes are 02, level, 01, 02, 47h. The send is not awaited.
            int s = source - 1, d = destination - 1;
            _ = SendMessage(0x02, MatrixLevel(), (byte)(((d / 128) << 4) | (s / 128)), (byte)(d % 128), (byte)(s % 128));
        }

        /// <summary>
        /// Only the low four bits carry the level; higher bits of Level are dropped.
        /// </summary>
        byte MatrixLevel() { return (byte)(Level & 0x0F); }

        async Task Interrogate()
        {
            // Asks for source names, then destination names, then one crosspoint interrogate per
            // destination. The loop stops early if the connection drops; with 16 destinations and
            // 50 ms pauses this takes at least 0.9 s.
            await SendMessage(0x64, 0x00, 0x01);
            await SendMessage(0x66, 0x00, 0x01);
            for (int d = 0; d < MaximumDestinations && _communication.IsConnected; d++)
                await SendMessage(0x01, MatrixLevel(), (byte)((d / 128) << 4), (byte)(d % 128));
        }

        /// <summary>Frames and sends one message, then waits WaitBetweenMessages; one message at a time.</summary>
        async Task SendMessage(params byte[] data)
        {
            // The checksum starts from the byte count. For data 02 00 00 02 05, sum = 5 + 9 = 14
            // and the checksum is -14 & 0xFF = F2h.
            var frame = new List<byte> { Dle, Stx };
            int sum = data.Length;
            foreach (var b in data)
            {
                frame.Add(b);
                // Only data bytes and the checksum are stuffed.
                if (b == Dle) frame.Add(Dle);
                sum += b;
            }
            frame.Add((byte)data.Length);
            // Data, count and checksum together sum to 0 mod 256, which Handle checks on receipt.
            frame.Add((byte)(-sum & 0xFF));
            if ((byte)(-sum & 0xFF) == Dle) frame.Add(Dle);
            frame.Add(Dle);
            frame.Add(Etx);
            // The frame is built before waiting; holding the semaphore through the delay makes the
            // next message start only after the pause.
            await _oneMessage.WaitAsync();
            try
            {
                ClassLogger?.Debug("Sending [{Message}]", TextFunctions.ByteArrayToMixAscii(frame.ToArray()));
                await _communication.SendAsync(frame.ToArray());
                await Task.Delay(WaitBetweenMessages);
            }
            finally { _oneMessage.Release(); }
        }

        void OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            var messages = new List<byte[]>();
            lock (_buffer)
            {
                // Latin1 maps each character 0-255 to one byte, so raw byte values survive the
                // string the transport delivers.
                _buffer.AddRange(Encoding.Latin1.GetBytes(e.String));
                while (true)
                {
                    int start = -1;
                    // Finds the next frame start. An ACK or NAK pair is removed along with every
                    // byte before it, and the scan restarts from 0. A DLE DLE pair is skipped, so
                    // stuffed data is never taken for a start.
                    for (int i = 0; i + 1 < _buffer.Count; i++)
                    {
                        if (_buffer[i] != Dle) continue;
                        if (_buffer[i + 1] == Ack || _buffer[i + 1] == Nak)
                        {
                            if (_buffer[i + 1] == Nak) ClassLogger?.Warning("The router refused a message");
                            _buffer.RemoveRange(0, i + 2);
                            i = -1;
                            continue;
                        }
                        if (_buffer[i + 1] == Stx) { start = i; break; }
                        if (_buffer[i + 1] == Dle) i++;
                    }
                    if (start < 0) break;
                    var body = new List<byte>();
                    int end = -1;
                    // Unstuffs up to DLE ETX. When no end is found yet, the partial frame stays in
                    // the buffer for the next receive; otherwise everything up to the end,
                    // including bytes before the start, is removed.
                    for (int i = start + 2; i + 1 < _buffer.Count; i++)
                    {
                        if (_buffer[i] == Dle && _buffer[i + 1] == Dle) { body.Add(Dle); i++; continue; }
                        if (_buffer[i] == Dle && _buffer[i + 1] == Etx) { end = i + 2; break; }
                        body.Add(_buffer[i]);
                    }
                    if (end < 0) break;
                    _buffer.RemoveRange(0, end);
                    messages.Add(body.ToArray());
                }
            }
            // Frames are handled after the buffer lock is released, so event handlers never run
            // under it.
            foreach (var m in messages) Handle(m);
        }

        void Handle(byte[] body)
        {
            // body = data, byte count, checksum
            int sum = 0;
            foreach (var b in body) sum += b;
            // Valid means at least data, count and checksum, a zero sum mod 256, and a count equal
            // to the data length. The earlier example body 02 00 00 02 05 05 F2 sums to 256 and
            // has count 5, so it passes.
            if (body.Length < 3 || (sum & 0xFF) != 0 || body[body.Length - 2] != body.Length - 2)
            {
                ClassLogger?.Warning("Bad message [{Message}]", TextFunctions.ByteArrayToMixAscii(body));
                _ = _communication.SendAsync(new[] { Dle, Nak });
                return;
            }
            _communication.Send(new[] { Dle, Ack });
            var data = new byte[body.Length - 2];
            Array.Copy(body, data, data.Length);
            switch (data[0])
            {
                case 0x03 when data.Length >= 5:
                case 0x04 when data.Length >= 5:
                    // Tally and connected replies share one layout; replies for other levels are
                    // ignored.
                    if ((data[1] & 0x0F) != MatrixLevel()) return;
                    // Bits 4-6 of byte 2 are the destination multiplier and bits 0-2 the source
                    // multiplier. Data 04 00 01 02 47 gives destination 2+1=3 and source
                    // 128+71+1=200, the reverse of the Route example.
                    var destination = (ushort)(((data[2] >> 4) & 0x07) * 128 + data[3] + 1);
                    var source = (ushort)((data[2] & 0x07) * 128 + data[4] + 1);
                    lock (_tally) _tally[destination] = source;
                    RaiseDestination(destination);
                    break;
                case 0x6A when data.Length >= 6:
                case 0x6B when data.Length >= 6:
                    // A length code of 0 gives 4 characters, 1 gives 8, and anything else 12. The
                    // first id is two bytes high-first, and byte 5 is the count. The loop stops
                    // before a name would run past the end, so a short message yields fewer names.
                    var length = data[2] == 0 ? 4 : data[2] == 1 ? 8 : 12;
                    var first = data[3] * 256 + data[4];
                    for (int i = 0; i < data[5] && 6 + (i + 1) * length <= data.Length; i++)
                    {
                        var id = (ushort)(first + i + 1);
                        var name = Encoding.Latin1.GetString(data, 6 + i * length, length).Trim();
                        // Source names raise SourceChanged directly, while destination names go
                        // through RaiseDestination so the event also carries the current tally.
                        if (data[0] == 0x6A)
                        {
                            lock (_sourceNames) _sourceNames[id] = name;
                            SourceChanged?.Invoke(this, new SourceChangedEventArgs { Id = id, Name = name });
                        }
                        else
                        {
                            lock (_destinationNames) _destinationNames[id] = name;
                            RaiseDestination(id);
                        }
                    }
                    break;
            }
        }

        void RaiseDestination(ushort id)
        {
            ushort source;
            string name;
            // A missing tally gives source 0 and a missing name gives "", so names and tallies can
            // arrive in either order.
            lock (_tally) _tally.TryGetValue(id, out source);
            lock (_destinationNames) _destinationNames.TryGetValue(id, out name);
            DestinationChanged?.Invoke(this, new DestinationChangedEventArgs { Id = id, CurrentSource = source, Name = name ?? "" });
        }
    }
}
