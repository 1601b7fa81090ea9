// Stand-in for Crestron.SimplSharp.CTimer, handed on to System.Threading.Timer. A callback that throws is logged,
// as the processor does; it does not end the program.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    public delegate void CTimerCallbackFunction(object userSpecific);

    public class CTimer : IDisposable
    {
        readonly Timer _timer;
        readonly CTimerCallbackFunction _callback;
        readonly object _state;

        public CTimer(CTimerCallbackFunction callback, long dueTime) : this(callback, null, dueTime, Timeout.Infinite) { }
        public CTimer(CTimerCallbackFunction callback, object userSpecific, long dueTime) : this(callback, userSpecific, dueTime, Timeout.Infinite) { }
        public CTimer(CTimerCallbackFunction callback, object userSpecific, long dueTime, long repeatPeriod)
        {
            _callback = callback; _state = userSpecific;
            _timer = new Timer(Fire, null, dueTime, repeatPeriod);
        }

        public bool Disposed { get; private set; }

        void Fire(object _)
        {
            try { _callback(_state); }
            catch (Exception e) { ErrorLog.Exception("CTimer callback", e); }
        }

        public void Reset() { Reset(Timeout.Infinite); }
        public void Reset(long dueTime) { Reset(dueTime, Timeout.Infinite); }
        public void Reset(long dueTime, long repeatPeriod) { if (!Disposed) _timer.Change(dueTime, repeatPeriod); }
        public void Stop() { if (!Disposed) _timer.Change(Timeout.Infinite, Timeout.Infinite); }
        public void Dispose() { Disposed = true; _timer.Dispose(); }
    }
}
