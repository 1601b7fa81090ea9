/*
 * Pairs items that register under a string ID with callbacks that ask for that ID, whichever comes
 * first. Both paths run through Sync. A callback for an ID that is already registered runs at
 * once; otherwise it is queued per ID and drained when DoRegAsync adds the item.
 */
using System;
using Crestron.SimplSharp;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraTix {
    public class AMRegistry {
        public readonly AMSafeBase Sync = new AMSafeBase("");
        public readonly Dictionary<string, IReg> Regs = new Dictionary<string, IReg>();
        public readonly Dictionary<string, Queue<CB>> CallBacks = new Dictionary<string, Queue<CB>>();
        public Task DoRegAsync(IReg r) {
            return Sync.DoAsync(r, o => {
                // Dictionary.Add throws on a second registration with the same ID, before any
                // queued callback runs.
                Regs.Add(o.ID, o);
                if (CallBacks.TryGetValue(o.ID, out var q))
                    while (q.Count > 0) {
                        var item = q.Dequeue();
                        // A failing callback is logged and the remaining queued ones still run.
                        // The emptied queue stays in CallBacks.
                        try {
                            item.CallBack(this, r);
                        } catch (Exception ex) {
                            AM.Ex(ex, "OnCallBack " + r);
                        }
                    }
            }, r, "AMRegistry.DoReg");
        }

        public void CbAsync(string id, Action<AMRegistry, IReg> cb, string msg = "") {
            Sync.DoCatch(new CB(id, cb), o => {
                if (Regs.TryGetValue(o.ID, out IReg r)) o.CallBack(this, r);
                else {
                    if (!CallBacks.TryGetValue(o.ID, out Queue<CB> q)) CallBacks.Add(o.ID, q = new Queue<CB>());
                    q.Enqueue(o);
                }
            }, "AMRegistry.CbAsync " + msg);
        }

        public interface IReg {
            string ID { get; }
        }
        public class CB {
            public readonly string ID;
            public readonly Action<AMRegistry, IReg> CallBack;
            public CB(string iD, Action<AMRegistry, IReg> callBack) {
                ID = iD;
                CallBack = callBack;
            }
        }
    }

}
