// Stand-in for Crestron.SimplSharp.CrestronInvoke (run a callback on a processor thread), handed on to the .NET thread pool.
using System.Threading;

namespace Crestron.SimplSharp
{
    public delegate void CrestronSharpHelperDelegate(object userObj);

    public static class CrestronInvoke
    {
        public static void BeginInvoke(CrestronSharpHelperDelegate callback, object userObj) { ThreadPool.QueueUserWorkItem(o => callback(o), userObj); }
        public static void BeginInvoke(CrestronSharpHelperDelegate callback) { BeginInvoke(callback, null); }
    }
}
