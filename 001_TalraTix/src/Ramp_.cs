/*
 * Drives an integer output between Min and Max. Set writes a clamped value at once. Ramp_start
 * steps the value by Init_delta and then, from a timer, by Ramp_delta every Ramp_ms until the ramp
 * is stopped or replaced. Each write goes through SetValue and is mirrored in Val. Cmds maps
 * command names to these actions with an int argument, and DoCmd dispatches by name.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace TalraTix {
    public class Ramp_ {
        public int Ramp_delta;
        public int Val;

        public readonly Action<int> SetValue;
        public readonly Func<int> GetRampStartValue;

        public readonly SortedDictionary<string, Action<int>> Cmds;

        private readonly Func<bool> _debug;
        public int Min { get; private set; }
        public int Max { get; private set; }
        public TimeSpan RampTime { get; private set; }

        /// <summary>
        /// When ramp_ms is not positive, Ramp_ms keeps its current value, or becomes 250 if that is
        /// not positive either. If rampSeconds is not positive, Ramp_ms, Ramp_delta and RampTime
        /// all keep their values.
        /// </summary>
        public void SetMinMax(int min, int max, double rampSeconds = 0, int ramp_ms = 0, int init_delta = 1) {
            Min = min;
            Max = max;
            if (rampSeconds > 0) {
                Ramp_ms = ramp_ms > 0 ? ramp_ms : Ramp_ms > 0 ? Ramp_ms : 250;
                Ramp_delta = Time_ext.GetRamp_delta(RampTime = TimeSpan.FromSeconds(rampSeconds), Min, Max, Ramp_ms);
            }

            Init_delta = init_delta;
        }

        public bool Debug => _debug();

        public int Delay_ms = 1500;
        public int Ramp_ms = 250;
        public int Init_delta = 1;

        public Ramp_(object rampObject, Func<int> getRampStartValue, Action<int> setValue, params string[] cmds) {
            try {
                RampObject = rampObject;
                if (RampObject is IDebug2 db2)
                    _debug = () => db2.Debug;
                else
                    _debug = () => false;

                GetRampStartValue = getRampStartValue;
                SetValue = setValue;

                // The default is the full 0 to 65535 range with a 4 s ramp.
                SetMinMax(0, 65535, 4, 0, 1);

                Cmds = new SortedDictionary<string, Action<int>>();
                // A null or empty list registers all eight commands. An unknown name throws
                // NotImplementedException, and a repeated name makes Add throw; both are caught
                // and logged, and only the commands registered before the failure remain.
                cmds = cmds == null || cmds.Length == 0 ? _cmds : cmds;
                foreach (var cmd in cmds)
                    switch (cmd) {
                    case "DN":
                        Cmds.Add(cmd, v => Ramp_start(false, v));
                        break;
                    case "DNN":
                        Cmds.Add(cmd, v => Ramp_start(false, v, false));
                        break;
                    case "OFF":
                        // OFF, ON and TOG act only on a nonzero argument, so a release value of 0
                        // does nothing. TOG goes to Max when Val is at or below Min, and to Min
                        // otherwise.
                        Cmds.Add(cmd, v => { if (v != 0) Set(Min); });
                        break;
                    case "ON":
                        Cmds.Add(cmd, v => { if (v != 0) Set(Max); });
                        break;
                    case "SET":
                        Cmds.Add(cmd, v => Set(v));
                        break;
                    case "UP":
                        Cmds.Add(cmd, v => Ramp_start(true, v));
                        break;
                    case "UPN":
                        Cmds.Add(cmd, v => Ramp_start(true, v, false));
                        break;
                    case "TOG":
                        Cmds.Add(cmd, v => { if (v != 0) Set(Val <= Min ? Max : Min); });
                        break;
                    default: throw new NotImplementedException("command: " + cmd);
                    }
            }
            catch (Exception e) {
                AM.Ex(e, this + "()");
            }
        }

        private static readonly string[] _cmds = [
            "DN", "DNN", "OFF", "ON", "SET", "TOG", "UP", "UPN"
        ];

        private void Ramp_stop() {
            // Takes the timer out of the field before disposing of it, so ramp_timer is null
            // afterwards and a second call does nothing.
            var timer = ramp_timer;
            ramp_timer = null;
            timer?.Dispose();
        }

        /// <summary>
        /// Returns true when the limit is reached. With Min 0 and Max 100, Val 50 + 5 writes 55 and
        /// returns false, while Val 98 + 5 writes 100 and returns true. A result equal to Min or
        /// Max also counts as reaching the limit.
        /// </summary>
        private bool setDelta(int delta) {
            var result = Val + delta;
            if (result > Min && result < Max) {
                SetValue(Val = result);
                return false;
            }

            SetValue(Val = result <= Min ? Min : Max);
            return true;
        }

        private readonly object RampObject;
        private Timer ramp_timer;
        private bool lastUP;

        /// <summary>
        /// A press of 0 only stops the current ramp. The start value comes from GetRampStartValue,
        /// clamped. If the first Init_delta step reaches a limit, no timer starts. Otherwise the
        /// timer fires after Delay_ms (or at once when delay is false) and then every Ramp_ms,
        /// stepping in the direction held in lastUP.
        /// </summary>
        public void Ramp_start(bool up, int press = 1, bool delay = true) {
            if (Debug) AM.Notice(this + $".Ramp_start(up:{up}, press:{press}, delay:{delay})");
            Ramp_stop();
            Val = GetRampStartValue().Clamp(Min, Max);
            if (press == 0 || setDelta(up ? Init_delta : -Init_delta)) return;
            lastUP = up;
            ramp_timer = new Timer(_ => setDelta(lastUP ? Ramp_delta : -Ramp_delta), null, delay ? Delay_ms : 0,
                Ramp_ms);
        }

        public void Set(int val) {
            Ramp_stop();
            SetValue(Val = val.Clamp(Min, Max));
        }

        public bool DoCmd(string cmd, int? val = null) => Time_ext.DoCmd(Cmds, cmd, val);

        public override string ToString() => GetType().Name + $"[{RampObject}]";
    }
}
