using System;

namespace TalraTix {
    public class LongPress_ {
        public string ID = "";
        readonly AMSafeBase Sync = new AMSafeBase();
        public Observable4<int> Press = new Observable4<int>();
        public Observable4<int> LongPress = new Observable4<int>();
        public TimeSpan LongTime = TimeSpan.FromSeconds(1);

        System.Threading.Timer _timer;

        public event Action<int> ShortPress;

        public void Reset() => Sync.DoCatch(() => {
            _timer?.Dispose();
            _timer = null;
            if (Press.Val != 0) Press.SetVal(0);
            if (LongPress.Val != 0) LongPress.SetVal(0);
        }, this + "Reset()");

        /// <summary>
        /// All state changes run under Sync, so the timer callback and presses do not interleave.
        /// </summary>
        public void DoPress(int press) => Sync.DoCatch(new { p = press }, o => {
            try {
                // Must be read before disposing: a release only counts as a short press while the
                // long-press timer was still pending.
                var wasRunning = _timer != null;
                _timer?.Dispose();
                _timer = null;
                var lastVal = Press.Val;
                Press.SetVal(o.p);
                if (LongPress.Val != 0)
                    LongPress.SetVal(0);
                if (o.p != 0) {
                    // One-shot timer: period -1 means it fires once after LongTime.
                    _timer = new System.Threading.Timer(
                        timer_cb,
                        null,
                        (int)LongTime.TotalMilliseconds,
                        -1);
                }
                else if (lastVal != 0 & wasRunning) AM.Task(() => this.ShortPress?.Invoke(lastVal));
            }
            catch (Exception e) { AM.Ex(e, $"{this}.DoPress {press}"); }
        });

        void timer_cb(object a) => Sync.DoCatch(() => {
            _timer?.Dispose();
            _timer = null;
            // Timer expiry marks a long press with the value still held; a later release then
            // raises no ShortPress.
            LongPress.SetVal(Press.Val);
        });

        public override string ToString() => GetType().Name + "[" + ID + "]";
        public static void TEST() {
        }
    }
}
