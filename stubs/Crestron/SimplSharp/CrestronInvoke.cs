// Stand-in for Crestron.SimplSharp.CrestronInvoke: runs a function on a thread of its own (it may block, e.g. an
// event stream reader).
using System.Threading;

namespace Crestron.SimplSharp
{
    public delegate void CrestronSharpHelperDelegate(object userObj);

    public static class CrestronInvoke
    {
        public static void BeginInvoke(CrestronSharpHelperDelegate callback) { BeginInvoke(callback, null); }

        public static void BeginInvoke(CrestronSharpHelperDelegate callback, object userObj)
        {
            new Thread(() =>
            {
                try { callback(userObj); }
                catch (System.Exception e) { ErrorLog.Exception("CrestronInvoke", e); }
            }) { IsBackground = true }.Start();
        }
    }
}
