// Stand-in for an N-Command AV-over-IP controller (TCP, ASCII lines ended by CR) and the encoders (tx), decoders
// (rx) and audio transceivers (atr) it manages. "getStatus" answers the device list <xml><rx/>..<tx/>..<atr/>..</xml>;
// "monitor <ip>" answers that device's status line <status>ip;f1;f2;..</status> and sends it again on each change;
// "<command> <ip> [args]" changes the device's state; "readresponse <ip>" answers "ip;<data its serial port got>".
// Console: the same "<command> <ip> [args]" lines (a change made at the device), and "serialin <ip> <text>" (data
// that arrives at a device's serial port).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Devices
{
    public class NCommand : TcpLineDevice
    {
        public class Device
        {
            public string Kind, Name, Ip, Mode = "live", HdmiAudio = "auto", ColorSpace = "auto", Resolution = "1920x1080", Serial = "";
            public int Online = 1, Stream, AudioStream, Playlist, Audio = 1, Dvi = 1, Scaler = 1, Display = 1, Source = 1,
                HeadVol = 50, LineVol = 50, TxDisabled, RxMute, TxAudio = 1, RxAudio = 1;

            public string Status()
            {
                var f = Kind == "atr" ? new object[] { Ip, Online, Stream, AudioStream, HeadVol, LineVol, TxAudio, RxAudio, RxMute }
                    : new object[] { Ip, Online, Dvi, Scaler, Kind == "rx" ? Display : Source, Mode, Audio, Stream, AudioStream, Playlist, ColorSpace, HdmiAudio, Resolution };
                return string.Join(";", f);
            }

            public string Xml()
            {
                var f = Kind == "rx" ? new object[] { "name", Name, "ip", Ip, "vstream", Stream, "astream", AudioStream, "mode", Mode, "playlist", Playlist, "hdmiaud", HdmiAudio, "audio", Audio, "status", Online, "dvi", Dvi }
                    : Kind == "tx" ? new object[] { "name", Name, "ip", Ip, "stream", Stream, "mode", Mode, "playlist", Playlist, "audio", Audio, "status", Online, "dvi", Dvi, "hdmiaud", HdmiAudio, "resol", Resolution, "colorspace", ColorSpace }
                    : new object[] { "name", Name, "ip", Ip, "stream", Stream, "rxstream", AudioStream, "headvol", HeadVol, "linevol", LineVol, "disabled", TxDisabled, "rxdisabled", 0, "rxmute", RxMute, "status", Online };
                var sb = new StringBuilder("<" + Kind + ">");
                for (int i = 0; i < f.Length; i += 2) sb.Append("<" + f[i] + ">" + f[i + 1] + "</" + f[i] + ">");
                return sb.Append("</" + Kind + ">").ToString();
            }
        }

        /// <summary>The managed devices, in list order (atr streams: Stream is sent, AudioStream received).</summary>
        public readonly List<Device> Devices = new List<Device>
        {
            new Device { Kind = "tx", Name = "Encoder 1", Ip = "192.0.2.11", Stream = 1 },
            new Device { Kind = "tx", Name = "Encoder 2", Ip = "192.0.2.12", Stream = 2 },
            new Device { Kind = "rx", Name = "Decoder 1", Ip = "192.0.2.21", Stream = 1, AudioStream = 1 },
            new Device { Kind = "atr", Name = "Audio 1", Ip = "192.0.2.31", Stream = 3, AudioStream = 1 },
        };
        readonly HashSet<string> _monitored = new HashSet<string>();

        protected override string NewLine { get { return "\r"; } }

        public Device Find(string ip) { lock (Devices) return Devices.FirstOrDefault(d => d.Ip == ip); }

        protected override void Handle(NetworkStream client, string line)
        {
            var w = line.Trim().Split(' ', 3);
            if (w[0].Length == 0) return;
            if (w[0] == "getStatus")
            {
                lock (Devices)
                    Send(client, "<xml>" + string.Concat(new[] { "rx", "tx", "atr" }.SelectMany(k => Devices.Where(d => d.Kind == k).Select(d => d.Xml()))) + "</xml>");
                return;
            }
            var dev = w.Length > 1 ? Find(w[1]) : null;
            if (dev == null) { Report("unknown device or command: " + line); return; }
            if (w[0] == "monitor")
            {
                lock (_monitored) _monitored.Add(dev.Ip);
                lock (Devices) Send(client, "<status>" + dev.Status() + "</status>");
            }
            else if (w[0] == "readresponse") lock (Devices) Send(client, "<status>" + dev.Ip + ";" + dev.Serial + "</status>");
            else Apply(dev, w[0], w.Length > 2 ? w[2].Trim() : "");
        }

        /// <summary>Carries out one command on a device and sends its new status to the clients that monitor it.</summary>
        void Apply(Device d, string cmd, string arg)
        {
            int.TryParse(arg, out var n);
            lock (Devices)
            {
                switch (cmd)
                {
                    case "atrlovolup": d.LineVol = Math.Min(100, d.LineVol + n); break;
                    case "atrlovoldown": d.LineVol = Math.Max(0, d.LineVol - n); break;
                    case "atrhpvolup": d.HeadVol = Math.Min(100, d.HeadVol + n); break;
                    case "atrhpvoldown": d.HeadVol = Math.Max(0, d.HeadVol - n); break;
                    case "atrlovol": d.LineVol = Math.Clamp(n, 0, 100); break;
                    case "atrhpvol": d.HeadVol = Math.Clamp(n, 0, 100); break;
                    case "atrmute": case "atrunmute": d.RxMute = cmd == "atrmute" ? 1 : 0; d.RxAudio = 1 - d.RxMute; break;
                    case "atrtxmute": case "atrtxunmute": d.TxDisabled = cmd == "atrtxmute" ? 1 : 0; d.TxAudio = 1 - d.TxDisabled; break;
                    case "switch": // a stream number or the address of the sending device
                        var src = Devices.FirstOrDefault(x => x.Ip == arg && x.Kind != "rx");
                        int stream = src != null ? src.Stream : n;
                        if (d.Kind == "rx") { d.Stream = stream; d.AudioStream = stream; } else d.AudioStream = stream;
                        break;
                    case "switchaudio":
                        var asrc = Devices.FirstOrDefault(x => x.Ip == arg && x.Kind != "rx");
                        d.AudioStream = asrc != null ? asrc.Stream : n; break;
                    case "audiofollow": d.AudioStream = d.Stream; break;
                    case "live": case "local": d.Mode = cmd; break;
                    case "modeoff": d.Mode = "off"; break;
                    case "dvion": case "dvioff": d.Dvi = cmd == "dvion" ? 1 : 0; break;
                    case "audioon": case "audiooff": d.Audio = cmd == "audioon" ? 1 : 0; break;
                    case "enablehdmiaudio": d.HdmiAudio = "on"; break;
                    case "disablehdmiaudio": d.HdmiAudio = "off"; break;
                    case "autohdmiaudio": d.HdmiAudio = "auto"; break;
                    case "enablecc": d.ColorSpace = "on"; break;
                    case "disablecc": d.ColorSpace = "off"; break;
                    case "autocc": d.ColorSpace = "auto"; break;
                    // Only logged; a real device would send this out of its serial or IR port.
                    case "serial": case "sendir": case "sendirraw": Report(d.Ip + " sends out: " + cmd + " " + arg); return;
                    // settings that its status does not show
                    case "openrelay": case "closerelay": case "cropref": case "volume": case "switchkvm": case "switchusb": return;
                    default: Report("unknown command: " + cmd); return;
                }
            }
            bool watched;
            lock (_monitored) watched = _monitored.Contains(d.Ip);
            if (watched) lock (Devices) Broadcast("<status>" + d.Status() + "</status>");
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', 3);
            var dev = w.Length > 1 ? Find(w[1]) : null;
            if (dev == null) base.Command(line);
            else if (w[0] == "serialin") lock (Devices) dev.Serial = w.Length > 2 ? w[2] : "";
            else Apply(dev, w[0], w.Length > 2 ? w[2].Trim() : "");
        }
    }
}
