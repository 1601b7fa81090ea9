// Stand-in for Crestron.SimplSharp.CMonitor (the processor's object lock), handed on to System.Threading.Monitor.
using System.Threading;

namespace Crestron.SimplSharp
{
    public static class CMonitor
    {
        public static void Enter(object obj) { Monitor.Enter(obj); }
        public static void Exit(object obj) { Monitor.Exit(obj); }
        public static bool TryEnter(object obj) { return Monitor.TryEnter(obj); }
    }
}
