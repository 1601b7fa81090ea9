// Stand-in for Crestron.Infrastructure.CCriticalSection (the firmware's own lock), handed on to Monitor.
using System.Threading;

namespace Crestron.Infrastructure
{
    public class CCriticalSection
    {
        readonly object _lock = new object();
        public void Enter() { Monitor.Enter(_lock); }
        public void Leave() { Monitor.Exit(_lock); }
    }
}
