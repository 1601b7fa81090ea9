// Stand-in for the Dante-enabled loudspeaker that 042 EvsaTra drives: its binary protocol over UDP (the driver
// sends to port 17221). A request is [counter 4][FB 06][len 2][device MAC 8][processor MAC 8][8 fixed bytes], then
// "RH"[address][length 2][command][data][CRC-16 2]; a request with a bad prefix or CRC is dropped. Replies echo the
// counter with status byte 1: 24 header bytes, "RH", address, reply command (byte 27), payload length (2) and two
// zero bytes, then the payload (from byte 32). It answers heartbeat/MAC 0x20 -> 0xA0 (its MAC), device status
// 0x03 -> 0x83 (16 master status bytes: volume, flags, preset, power check, temperatures), firmware 0x30 -> 0xB0
// (firmware, serial and assembly text) and serial 0x31 -> 0xB1; any other command -> 0xFF "not recognized".
// Console: "powercheck <hex byte>" sets the power-check fault bits; "volume <0-200>" sets the volume.
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace Devices
{
    public class DanteLoudspeaker : UdpDevice
    {
        public byte[] Mac = { 0x00, 0x1B, 0xDE, 0x12, 0x34, 0x56 };
        public string Firmware = "1.04.02", Serial = "EV1234567", Assembly = "ICC-SA-2";
        public byte Volume = 120, PowerCheck = 0xFF, Preset = 1;

        protected override void Receive(byte[] data, IPEndPoint from)
        {
            Report("<< " + BitConverter.ToString(data));
            var reply = Answer(data);
            if (reply == null) return;
            Report(">> " + BitConverter.ToString(reply));
            SendTo(reply, from);
        }

        /// <summary>CRC-16/CCITT-FALSE, high byte first, as the driver appends it.</summary>
        static byte[] Crc(byte[] d, int start, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = start; i < start + count; i++)
            {
                crc ^= (ushort)(d[i] << 8);
                for (int b = 0; b < 8; b++) crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return new[] { (byte)(crc >> 8), (byte)crc };
        }

        byte[] Answer(byte[] d)
        {
            if (d.Length < 32 + 8 || d[4] != 0xFB || d[5] != 0x06 || d[32] != (byte)'R' || d[33] != (byte)'H') return null;
            int bodyLength = d.Length - 32 - 2;
            if (!Crc(d, 32, bodyLength).SequenceEqual(d.Skip(d.Length - 2))) { Report("bad CRC"); return null; }
            byte address = d[34], command = d[37];
            switch (command)
            {
                case 0x20: return Reply(d, address, 0xA0, Mac);
                case 0x03:
                    lock (this) return Reply(d, address, 0x83, new byte[] { 0, 0, 0, 0, Volume, 0, 0, 0, Preset, PowerCheck, 0x40, 0xC0, 0x3C, 0x00, 0, 0 });
                case 0x30:
                    var text = new byte[64];
                    for (int i = 0; i < text.Length; i++) text[i] = (byte)' ';
                    Encoding.ASCII.GetBytes(Firmware.PadRight(8).Substring(0, 8)).CopyTo(text, 1);
                    Encoding.ASCII.GetBytes(Serial.PadRight(9).Substring(0, 9)).CopyTo(text, 14);
                    Encoding.ASCII.GetBytes(Assembly.PadRight(18).Substring(0, 18)).CopyTo(text, 46);
                    return Reply(d, address, 0xB0, text);
                case 0x31:
                    return Reply(d, address, 0xB1, Encoding.ASCII.GetBytes(Serial).Concat(new byte[2]).ToArray());
                default:
                    return Reply(d, address, 0xFF, new byte[] { command, 0, 0, 0, 0, 0, 0, 0, 0 });
            }
        }

        byte[] Reply(byte[] request, byte address, byte command, byte[] payload)
        {
            var r = new byte[32 + payload.Length];
            Array.Copy(request, 0, r, 0, 4);
            r[4] = 0xFB; r[5] = 0x01;
            r[6] = (byte)((payload.Length + 8) >> 8); r[7] = (byte)(payload.Length + 8);
            Array.Copy(request, 16, r, 8, 8);
            Array.Copy(request, 8, r, 16, 8);
            r[24] = (byte)'R'; r[25] = (byte)'H'; r[26] = address; r[27] = command;
            r[28] = (byte)(payload.Length >> 8); r[29] = (byte)payload.Length;
            payload.CopyTo(r, 32);
            return r;
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            lock (this)
            {
                if (w.Length == 2 && w[0] == "powercheck") PowerCheck = Convert.ToByte(w[1], 16);
                else if (w.Length == 2 && w[0] == "volume") Volume = byte.Parse(w[1]);
                else { base.Command(line); return; }
            }
            Report(line);
        }
    }
}
