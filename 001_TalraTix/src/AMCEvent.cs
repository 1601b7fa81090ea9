/*
 * Wraps a wait handle that one thread waits on and another wakes with Set. The constructor chooses
 * a Crestron CEvent or a .NET AutoResetEvent from AM.IsCrestron and binds the private wait
 * delegates and the public Set and Reset to it. Every Wait overload ends in _Wait or _WaitMS. The
 * condition overloads poll in slices of at most 10 s.
 */
using System;
using Crestron.SimplSharp;

namespace TalraTix {
    public class AMCEvent {
        public AMCEvent() {
            if (AM.IsCrestron) {
                CEvent Cev = new CEvent(true, false);
                _Wait = () => { AM.AllowOtherAppsToRun(); return Cev.Wait(); };
                _WaitMS = (timeOutInMS) => {
                    AM.AllowOtherAppsToRun();
                    // On Crestron, AM.AllowOtherAppsToRun runs before each wait and the timeout is
                    // clamped to 1..10000 ms. The .NET branch passes the timeout unclamped.
                    return Cev.Wait(timeOutInMS.Clamp(1, 10000));
                };
                Set = () => { Cev.Set(); };
                Reset = () => { Cev.Reset(); };
            } else {
                var ev = new System.Threading.AutoResetEvent(false);
                _Wait = () => { return ev.WaitOne(); };
                _WaitMS = (timeOutInMS) => { return ev.WaitOne(timeOutInMS); };
                Set = () => { ev.Set(); };
                Reset = () => { ev.Reset(); };
            }
        }
        readonly Func<bool> _Wait;
        readonly Func<int, bool> _WaitMS;
        public readonly Action Set;
        public readonly Action Reset;
        public bool Wait() {
            return _Wait();
        }
        /// <summary>Blocking Wait, that doesn even block the current thread.</summary>
        /// <param name="timeOutInMS">value in Millisecons, clamped to 1..10000</param> 
        public bool Wait(int timeOutInMS) {
            return _WaitMS(timeOutInMS);
        }
        public bool Wait10(double timeOutInMS) {
            // Truncates to int and clamps, so a 0.4 ms or negative remainder still waits 1 ms, and
            // anything above 10 s waits 10 s.
            return Wait(((int)timeOutInMS).Clamp(1, 10000));
        }

        /// <summary>
        /// The default remaining time never drops below 1, so the loop ends only when the condition
        /// turns false.
        /// </summary>
        private static readonly Func<double> timeOutInMS10 = () => 10000;
        /// <returns>true: if condition is still met after the timout</returns>
        public bool Wait(Func<bool> condition, Func<DateTime> expires) {
            return Wait(condition, () => (expires() - AM.Now).TotalMilliseconds);
        }
        /// <returns>true: if condition is still met after the timout</returns>
        public bool Wait(Func<bool> condition, Func<double> timeOutInMS = null) {
            timeOutInMS = timeOutInMS ?? timeOutInMS10;
            while (condition()) {
                var ms = timeOutInMS();
                if (ms < 1) return true;
                Wait10(ms);
            }
            return false;
        }
    }
}
