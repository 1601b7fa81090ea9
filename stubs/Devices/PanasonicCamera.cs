// Stand-in for a Panasonic AW PTZ camera and its HTTP CGI interface (026): GET /cgi-bin/aw_ptz?cmd=%23<command>&res=1
// and /cgi-bin/aw_cam?cmd=<command>&res=1, answered as text: O power (p0/p1), PTS pan/tilt speed, Z zoom, F focus,
// D1 auto focus, M/R/C preset save/recall/delete (00-based; a recall of an empty preset gives eR3), S last preset,
// auto tracking TAA (on), TAS (start), TAU (auto start), TAG (angle), TAT (status: 0 lost, 1 not tracking,
// 2 tracking); aw_cam QID the title. Unknown commands give eR1. It keeps that state.
// Console: "title <text>" renames the camera, "lost" makes the tracked person lost.
using System;
using System.Collections.Generic;
using System.Net;

namespace Devices
{
    public class PanasonicCamera : HttpDevice
    {
        public bool Power = true, AutoFocus = true, Tracking, TrackingStarted, AutoStart, Lost;
        public int Angle, LastPreset, PanSpeed = 50, TiltSpeed = 50, ZoomSpeed = 50, FocusSpeed = 50;
        public string Title = "AW-UE150";
        public readonly HashSet<int> Presets = new HashSet<int> { 0 };

        protected override void Handle(HttpListenerContext ctx, string body)
        {
            var path = ctx.Request.Url.AbsolutePath;
            var cmd = ctx.Request.QueryString["cmd"] ?? "";
            string answer;
            lock (Presets) answer = path == "/cgi-bin/aw_ptz" ? Ptz(cmd) : path == "/cgi-bin/aw_cam" ? Camera(cmd) : null;
            if (answer == null) { Reply(ctx, 404, ""); return; }
            Reply(ctx, 200, answer);
        }

        string Camera(string cmd) { return cmd == "QID" ? "OID:" + Title : "eR1"; }

        static void Flag(string cmd, string name, ref bool value)
        {
            if (cmd.Length > name.Length) value = cmd[name.Length] == '1';
        }

        string Ptz(string cmd)
        {
            if (!cmd.StartsWith("#")) return "eR1";
            cmd = cmd.Substring(1);
            int n = 0;
            bool Number(int from) => cmd.Length > from && int.TryParse(cmd.Substring(from), out n);
            if (cmd == "O") return "p" + (Power ? 1 : 0);
            if (cmd == "O1" || cmd == "O0") { Power = cmd == "O1"; return "p" + (Power ? 1 : 0); }
            if (cmd.StartsWith("PTS") && cmd.Length == 7) { PanSpeed = int.Parse(cmd.Substring(3, 2)); TiltSpeed = int.Parse(cmd.Substring(5, 2)); return "pTS" + cmd.Substring(3); }
            if (cmd.StartsWith("Z") && Number(1)) { ZoomSpeed = n; return "zS" + cmd.Substring(1); }
            if (cmd.StartsWith("F") && Number(1)) { FocusSpeed = n; return "fS" + cmd.Substring(1); }
            if (cmd.StartsWith("D1")) { Flag(cmd, "D1", ref AutoFocus); return "d1" + (AutoFocus ? 1 : 0); }
            if (cmd == "S") return "s" + LastPreset.ToString("00");
            if (cmd.StartsWith("M") && Number(1)) { Presets.Add(n); return "m" + cmd.Substring(1); }
            if (cmd.StartsWith("C") && Number(1)) { Presets.Remove(n); return "c" + cmd.Substring(1); }
            if (cmd.StartsWith("R") && Number(1)) { if (!Presets.Contains(n)) return "eR3"; LastPreset = n; return "s" + cmd.Substring(1); }
            if (cmd.StartsWith("TAA")) { Flag(cmd, "TAA", ref Tracking); if (!Tracking) TrackingStarted = false; return "tAA" + (Tracking ? 1 : 0); }
            if (cmd.StartsWith("TAS")) { if (cmd.Length > 3) Lost = false; Flag(cmd, "TAS", ref TrackingStarted); TrackingStarted &= Tracking; return "tAS" + (TrackingStarted ? 1 : 0); }
            if (cmd.StartsWith("TAU")) { Flag(cmd, "TAU", ref AutoStart); return "tAU" + (AutoStart ? 1 : 0); }
            if (cmd.StartsWith("TAG")) { if (Number(3) && n >= 0 && n <= 2) Angle = n; return "tAG" + Angle; }
            if (cmd == "TAT") return "tAT" + (TrackingStarted ? (Lost ? 0 : 2) : 1);
            return "eR1";
        }

        public override void Command(string line)
        {
            lock (Presets)
            {
                if (line.StartsWith("title ")) Title = line.Substring(6);
                else if (line == "lost") Lost = true;
                else base.Command(line);
            }
        }
    }
}
