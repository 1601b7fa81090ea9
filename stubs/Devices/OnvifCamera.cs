// Stand-in for an ONVIF IP camera, as the 051 ONVIF client reaches it through the ONVIF library stand-in
// (stubs/CrestronOnvif): one request a connection, "ONVIF\t<function>\t<user>\t<password>\t<args...>", answered
// "<status>\n<body>" from the camera's state (identity, two profiles and their encoder settings, the PTZ position
// and movement), and the RTSP DESCRIBE / HTTP HEAD probes of its stream URLs (401 while it asks for credentials).
// Console: "auth <user> <password>" makes it ask for credentials, "auth off" stops that.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;

namespace Devices
{
    public class OnvifCamera : TcpLineDevice
    {
        const int NotAuthorized = 8, NotImplemented = 10;
        /// <summary>Credentials the camera asks for; null: none.</summary>
        public string UserName, Password;
        public float[] Position = new float[3];
        readonly float[] _speed = new float[3];
        DateTime _moved = DateTime.UtcNow;

        class Profile { public string Name, Token, Encoder; public uint Encoding = 2, FrameRate = 30, BitRate, Width, Height; }
        readonly List<Profile> _profiles = new List<Profile>
        {
            new Profile { Name = "MainStream", Token = "profile_1", Encoder = "encoder_1", BitRate = 4096, Width = 1920, Height = 1080 },
            new Profile { Name = "SubStream", Token = "profile_2", Encoder = "encoder_2", BitRate = 1024, Width = 640, Height = 360 },
        };

        string Url(string path) { return "http://127.0.0.1:" + Port + "/" + path; }

        protected override void Handle(NetworkStream client, string line)
        {
            if (line.StartsWith("DESCRIBE ") || line.StartsWith("HEAD "))
            {
                // The CSeq line is always 1, whatever the request carried, whereas an RTSP server
                // echoes the CSeq of each request it answers.
                Send(client, (line.StartsWith("HEAD ") ? "HTTP/1.1" : "RTSP/1.0") + (UserName != null ? " 401 Unauthorized" : " 200 OK") + "\r\nCSeq: 1\r\n");
                return;
            }
            var w = line.Split('\t');
            if (w[0] != "ONVIF" || w.Length < 4) return;
            bool refused = w[1] != "probe" && UserName != null && (w[2] != UserName || w[3] != Password);
            int status = NotAuthorized;
            string body = "";
            if (!refused) lock (_profiles) body = Answer(w[1], w.Skip(4).ToArray(), out status);
            Send(client, status + "\n" + body);
            client.Close();
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Moves the head on at its current speeds (positions are -1..1).</summary>
        void Settle()
        {
            var now = DateTime.UtcNow;
            for (int i = 0; i < 3; i++) Position[i] = Math.Clamp(Position[i] + _speed[i] * (float)(now - _moved).TotalSeconds, -1, 1);
            _moved = now;
        }

        string Answer(string function, string[] a, out int status)
        {
            status = 0;
            var p = a.Length > 0 ? _profiles.FirstOrDefault(x => x.Token == a[0] || x.Encoder == a[0]) : null;
            switch (function)
            {
                case "probe": return Url("onvif/device_service");
                case "getCapabilities": return "\n" + Url("onvif/device_service") + "\n\n\n" + Url("onvif/media") + "\n" + Url("onvif/ptz");
                case "checkForPtzService": return "1";
                case "getDeviceInfo": return "Stand-in\nIPC-1\n1.0.0\nSN0001\nHW-1";
                case "getNetworkInterfaces": return "Enabled\neth0\n02:00:00:00:00:01\n";
                case "getHostname": return "camera1";
                case "getProfiles":
                    return string.Join(";", _profiles.Select(x => string.Join(",", x.Name, x.Token, x.Encoder, "ptz_1", x.Encoding, x.FrameRate, 1, x.BitRate, x.Width, x.Height)));
                case "getVideoOptions": return "2,1920,1080;2,1280,720;2,640,360;0,640,480";
                case "getStreamUrl" when p != null && a[1] == "0": return "rtsp://127.0.0.1:" + Port + "/" + p.Token;
                case "getSnapshotUrl" when p != null: return Url("snapshot/" + p.Token + ".jpg");
                case "setBitrate" when p != null: p.BitRate = uint.Parse(a[2]); return "";
                case "setFramerate" when p != null: p.FrameRate = uint.Parse(a[2]); return "";
                case "setVideoEncoderConfig" when p != null:
                    p.Encoding = uint.Parse(a[1]); p.Width = uint.Parse(a[2]); p.Height = uint.Parse(a[3]); return "";
                case "PTZAbsoluteMove": case "PTZRelativeMove":
                    Settle();
                    for (int i = 0; i < 3; i++) { Position[i] = Math.Clamp((function == "PTZRelativeMove" ? Position[i] : 0) + F(a[1 + i]), -1, 1); _speed[i] = 0; }
                    return "";
                case "PTZContinuousMove":
                    Settle();
                    for (int i = 0; i < 3; i++) _speed[i] = F(a[1 + i]);
                    return "";
                case "PTZStop":
                    Settle();
                    if (a[1] != "0") _speed[0] = _speed[1] = 0;
                    if (a[2] != "0") _speed[2] = 0;
                    return "";
                case "PTZGetStatus":
                    Settle();
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} 1 1 {5}\n", Position[0], Position[1], Position[2],
                               _speed[0] != 0 || _speed[1] != 0 ? 1 : 0, _speed[2] != 0 ? 1 : 0, DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                        + "http://www.onvif.org/ver10/tptz/PanTiltSpaces/PositionGenericSpace\nhttp://www.onvif.org/ver10/tptz/ZoomSpaces/PositionGenericSpace\n";
            }
            status = NotImplemented;
            return "";
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 3 && w[0] == "auth") { UserName = w[1]; Password = w[2]; Report("asks for credentials"); }
            else if (w.Length == 2 && w[0] == "auth" && w[1] == "off") { UserName = Password = null; Report("asks for no credentials"); }
            else base.Command(line);
        }
    }
}
