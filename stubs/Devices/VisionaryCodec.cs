// Stand-in for a Visionary Series 4 AV-over-IP encoder/decoder and its text protocol over UDP (013, 035): lines
// "get <section>", "set <section> <key> <value>", "cec <data>", "ir <data>"; a get or set is answered with the
// section: its name, "key=value" lines and a blank line. It keeps every section's values and the last CEC/IR sent.
// Console: "set <section> <key> <value>" is a change on the device itself (e.g. set videotiming VideoSignalPresent false),
// pushed to the last peer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Devices
{
    public class VisionaryCodec : UdpDevice
    {
        public readonly Dictionary<string, Dictionary<string, string>> Sections = new Dictionary<string, Dictionary<string, string>>
        {
            ["device"] = Values("Model=D4100 Id=standin-01 Serial=VS4STANDIN01 Firmware=4.1.0 FirmwareDate=2024-01-15 MacAddress=02:00:00:00:04:01 IsEncoder=false DuetInstalled=false GpioIn1=false GpioIn2=false GpioOut1=false GpioOut2=false"),
            ["ip"] = Values("Address=127.0.0.1 NetMask=255.0.0.0 Gateway=127.0.0.1 DnsServer=127.0.0.1 DhcpMode=Static VlanTagDante=0 VlanTagStream=0 VlanTrunkMode=false"),
            ["stream"] = Values("Host= Mode=Multicast Audio=Hdmi"),
            ["audio"] = Values("DacMux=Hdmi DacMute=false Mute=false HdmiMute=false Volume=80"),
            ["audioinfo"] = Values("State=true Source=Hdmi Type=PCM SampleFreq=48kHz SampleSize=24bit ValidChannels=2"),
            ["video"] = Values("Format=Auto Output=None HdcpForceOn=Off HdcpForceOff=false GenLock=false PowerSave=false SourceTimeout=false OsdText="),
            ["videotiming"] = Values("VideoSignalPresent=true HdcpPresent=false HdcpType=None HdcpConvert=None SignalType=HDMI HorizontalResolution=1920 VerticalResolution=1080 RefreshRate=60"),
            ["videowall"] = Values("Enabled=false Active=false MaxColumns=1 MaxRows=1 Column=1 Row=1 OverallWidth=1920 OverallHeight=1080 VisibleWidth=1920 VisibleHeight=1080 Rotate=None Stretch=Fit"),
            ["usb"] = Values("Enabled=true KvmFast=false UsbMode=Device"),
        };
        public string LastCec = "", LastIr = "";
        IPEndPoint _peer;

        static Dictionary<string, string> Values(string pairs)
        {
            return pairs.Split(' ').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1], StringComparer.OrdinalIgnoreCase);
        }

        protected override void Receive(byte[] data, IPEndPoint from)
        {
            _peer = from;
            foreach (var line in Encoding.Latin1.GetString(data).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0))
            {
                Report("<< " + line);
                var reply = Handle(line);
                if (reply != null) Send(reply, from);
            }
        }

        /// <summary>Applies one command; returns the section to answer with, or null.</summary>
        string Handle(string line)
        {
            var w = line.Split(' ', 4);
            lock (Sections)
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "cec": LastCec = line.Substring(3).Trim(); return null;
                    case "ir": LastIr = line.Substring(2).Trim(); return null;
                    case "get" when w.Length > 1 && Sections.ContainsKey(w[1]): return w[1];
                    case "set" when w.Length > 2 && Sections.TryGetValue(w[1], out var s) && s.ContainsKey(w[2]):
                        s[w[2]] = w.Length > 3 ? w[3] : "";
                        if (w[1] == "videowall" && w[2] == "Enabled") s["Active"] = s["Enabled"];
                        return w[1];
                }
            }
            Report("unknown command: " + line);
            return null;
        }

        void Send(string section, IPEndPoint to)
        {
            string text;
            lock (Sections) text = section + "\r\n" + string.Concat(Sections[section].Select(p => p.Key + "=" + p.Value + "\r\n")) + "\r\n";
            Report(">> " + section);
            SendTo(Encoding.Latin1.GetBytes(text), to);
        }

        public override void Command(string line)
        {
            var w = line.Split(' ');
            var section = Handle(line);
            if (section == null || w[0] != "set") return;
            if (_peer != null) Send(section, _peer);
        }
    }
}
