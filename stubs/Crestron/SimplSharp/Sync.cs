// Stand-in for the control system's synchronisation primitives (Crestron.SimplSharp CCriticalSection, CEvent,
// CMutex), handed on to System.Threading.
using System.Threading;

namespace Crestron.SimplSharp
{
    public class CCriticalSection
    {
        readonly object _lock = new object();
        public void Enter() { Monitor.Enter(_lock); }
        public void Leave() { Monitor.Exit(_lock); }
        public void Dispose() { }
    }

    public class CEvent
    {
        readonly EventWaitHandle _event;
        public CEvent() : this(false, false) { }
        public CEvent(bool autoReset, bool initialState) { _event = new EventWaitHandle(initialState, autoReset ? EventResetMode.AutoReset : EventResetMode.ManualReset); }
        public void Close() { _event.Close(); }
        public bool Reset() { return _event.Reset(); }
        public bool Set() { return _event.Set(); }
        public bool Wait() { return _event.WaitOne(); }
        public bool Wait(int ms) { return _event.WaitOne(ms); }
    }

    /// <summary>Released by any thread, as the modules expect.</summary>
    public class CMutex
    {
        readonly SemaphoreSlim _sem = new SemaphoreSlim(1, 1);
        public void Close() { }
        public void ReleaseMutex() { if (_sem.CurrentCount == 0) _sem.Release(); }
        public bool WaitForMutex() { _sem.Wait(); return true; }
    }
}
