// Stand-in for a video router on the SW-P-08 protocol over TCP (what 031 drives through the SIMPL socket): messages
// DLE STX, data (DLE doubled), byte count, checksum, DLE ETX, each acknowledged DLE ACK (DLE NAK when the checksum
// or count is wrong). It keeps a crosspoint table (16 x 16, level 0..15) and 8-character names: interrogate (01)
// answers tally (03), connect (02) answers connected (04) to every client, name requests (64h, 66h) answer 6Ah, 6Bh.
// Console line "route <src> <dst>" (0-based) is a change made on the router's own panel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Devices
{
    public class ProbelRouter : TcpDevice
    {
        const byte Dle = 0x10, Stx = 0x02, Etx = 0x03, Ack = 0x06, Nak = 0x15;
        public const int Size = 16;
        /// <summary>Source per level and destination (0-based).</summary>
        public readonly int[,] Crosspoints = new int[16, Size];
        public readonly string[] SourceNames = Enumerable.Range(1, Size).Select(i => "SRC " + i).ToArray();
        public readonly string[] DestinationNames = Enumerable.Range(1, Size).Select(i => "DST " + i).ToArray();

        protected override void Converse(NetworkStream stream)
        {
            var buffer = new List<byte>();
            var read = new byte[1024];
            int n;
            while ((n = stream.Read(read, 0, read.Length)) > 0)
            {
                buffer.AddRange(read.Take(n));
                byte[] body;
                while ((body = NextMessage(buffer)) != null) Handle(stream, body);
            }
        }

        /// <summary>Takes the next whole message (data, count, checksum) out of the buffer, dropping DLE ACK/NAK.</summary>
        static byte[] NextMessage(List<byte> buffer)
        {
            int start = -1;
            for (int i = 0; i + 1 < buffer.Count; i++)
            {
                if (buffer[i] != Dle) continue;
                if (buffer[i + 1] == Stx) { start = i; break; }
                if (buffer[i + 1] == Ack || buffer[i + 1] == Nak) { buffer.RemoveRange(0, i + 2); i = -1; continue; }
                i++;
            }
            if (start < 0) return null;
            var body = new List<byte>();
            for (int i = start + 2; i + 1 < buffer.Count; i++)
            {
                if (buffer[i] == Dle && buffer[i + 1] == Dle) { body.Add(Dle); i++; continue; }
                if (buffer[i] == Dle && buffer[i + 1] == Etx) { buffer.RemoveRange(0, i + 2); return body.ToArray(); }
                body.Add(buffer[i]);
            }
            return null;
        }

        void Handle(NetworkStream client, byte[] body)
        {
            Report("<< " + BitConverter.ToString(body));
            if (body.Length < 3 || (body.Sum(b => b) & 0xFF) != 0 || body[body.Length - 2] != body.Length - 2) { Write(client, new[] { Dle, Nak }); return; }
            Write(client, new[] { Dle, Ack });
            var d = body.Take(body.Length - 2).ToArray();
            // Only the low nibble, the level, is kept. SW-P-08 puts the matrix number in the high
            // nibble of this byte, so requests for any matrix act on the one table as if they
            // named matrix 0.
            int level = d.Length > 1 ? d[1] & 0x0F : 0;
            switch (d[0])
            {
                case 0x01 when d.Length >= 4:
                    {
                        int dst = ((d[2] >> 4) & 7) * 128 + d[3];
                        if (dst < Size) Write(client, Tally(0x03, level, dst));
                        break;
                    }
                case 0x02 when d.Length >= 5:
                    {
                        int dst = ((d[2] >> 4) & 7) * 128 + d[3], src = (d[2] & 7) * 128 + d[4];
                        if (dst >= Size || src >= Size) break;
                        lock (Crosspoints) Crosspoints[level, dst] = src;
                        BroadcastMessage(Tally(0x04, level, dst));
                        break;
                    }
                case 0x64 when d.Length >= 3:
                case 0x66 when d.Length >= 3:
                    {
                        var names = d[0] == 0x64 ? SourceNames : DestinationNames;
                        // The reply always claims 8-character names, matrix and level 0, and names
                        // starting from number 0. SW-P-08's name request carries its own
                        // character-length field (4, 8 or 12), which this answer ignores.
                        var data = new List<byte> { (byte)(d[0] == 0x64 ? 0x6A : 0x6B), 0x00, 0x01, 0x00, 0x00, (byte)names.Length };
                        foreach (var name in names) data.AddRange(Encoding.Latin1.GetBytes(name.PadRight(8).Substring(0, 8)));
                        Write(client, Frame(data.ToArray()));
                        break;
                    }
            }
        }

        byte[] Tally(byte command, int level, int dst)
        {
            int src;
            lock (Crosspoints) src = Crosspoints[level, dst];
            return Frame(command, (byte)level, (byte)(((dst / 128) << 4) | (src / 128)), (byte)(dst % 128), (byte)(src % 128));
        }

        static byte[] Frame(params byte[] data)
        {
            var frame = new List<byte> { Dle, Stx };
            int sum = data.Length;
            foreach (var b in data) { frame.Add(b); if (b == Dle) frame.Add(Dle); sum += b; }
            frame.Add((byte)data.Length);
            var chk = (byte)(-sum & 0xFF);
            frame.Add(chk);
            if (chk == Dle) frame.Add(Dle);
            frame.Add(Dle);
            frame.Add(Etx);
            return frame.ToArray();
        }

        void Write(NetworkStream client, byte[] bytes) { Write(client, bytes, BitConverter.ToString(bytes)); }

        void BroadcastMessage(byte[] bytes) { ToEachClient(c => Write(c, bytes)); }

        public override void Command(string line)
        {
            var w = line.Split(' ');
            if (w.Length == 3 && w[0] == "route" && int.TryParse(w[1], out var src) && int.TryParse(w[2], out var dst) && src < Size && dst < Size)
            {
                lock (Crosspoints) Crosspoints[0, dst] = src;
                BroadcastMessage(Tally(0x04, 0, dst));
            }
            else base.Command(line);
        }
    }
}
