/*
 * Limits PaceActions to one raise per Pace and defers early requests with a one-shot timer.
 */
using System;
using System.Timers;

namespace TalraTix {
    public class Pacer_ {
        public object UserObject;

        public TimeSpan Pace = TimeSpan.FromMilliseconds(300);

        public event EventHandler<bool> PaceActions;
        public readonly AMSafeBase Sync = new("");
        private readonly Timer _timer = new() { AutoReset = false };
        public DateTime NextCall = DateTime.MinValue;

        public Pacer_(Action<object, bool> act = null) {
            if (act != null) PaceActions += (s, e) => act(s, e);
            _timer.Elapsed += (s, e) => DoPace(false);
        }

        /// <summary>
        /// A call that is not cancelled and comes before NextCall only rearms the timer for the
        /// time left. With Pace at 300 ms, calls at 0 and 100 ms raise the event at 0 and 300 ms. A
        /// cancelled call raises it at once.
        /// </summary>
        public void DoPace(bool? isCancelled = false) =>
            Sync.Invoke(isCancelled, o => {
                if (PaceActions == null) return;
                var now = AM.Now;
                if (!o.Value && NextCall > now.AddMilliseconds(1)) {
                    _timer.Stop();
                    _timer.Interval = (NextCall - now).TotalMilliseconds;
                    _timer.Start();
                    return;
                }

                NextCall = now.Add(Pace);
                PaceActions(this, o.Value);
            }, this + "OnPace");
    }
}
