// Stand-in for Crestron.SimplSharp.CTimer, handed on to System.Threading.Timer. A callback that throws is logged,
// as the processor does; it does not end the program.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    public delegate void CTimerCallbackFunction(object userSpecific);

    public class CTimer : IDisposable
    {
        // an armed timer stays alive, as on the processor, even when its creator keeps no reference to it
        static readonly System.Collections.Generic.HashSet<CTimer> Armed = new System.Collections.Generic.HashSet<CTimer>();
        readonly Timer _timer;
        long _period;
        readonly CTimerCallbackFunction _callback;
        readonly object _state;

        public CTimer(CTimerCallbackFunction callback, long dueTime) : this(callback, null, dueTime, Timeout.Infinite) { }
        public CTimer(CTimerCallbackFunction callback, object userSpecific, long dueTime, long repeatPeriod)
        {
            _callback = callback; _state = userSpecific;
            _timer = new Timer(Fire, null, Timeout.Infinite, Timeout.Infinite);
            Reset(dueTime, repeatPeriod);
        }

        public bool Disposed { get; private set; }

        void Fire(object _)
        {
            if (_period == Timeout.Infinite) lock (Armed) Armed.Remove(this);
            try { _callback(_state); }
            catch (Exception e) { ErrorLog.Exception("CTimer callback", e); }
        }

        public void Reset(long dueTime) { Reset(dueTime, Timeout.Infinite); }
        public void Reset(long dueTime, long repeatPeriod)
        {
            if (Disposed) return;
            _period = repeatPeriod;
            lock (Armed) { if (dueTime == Timeout.Infinite) Armed.Remove(this); else Armed.Add(this); }
            _timer.Change(dueTime, repeatPeriod);
        }
        public void Stop() { if (!Disposed) Reset(Timeout.Infinite, Timeout.Infinite); }
        public void Dispose() { Stop(); Disposed = true; _timer.Dispose(); }
    }
}
