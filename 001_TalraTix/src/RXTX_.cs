/*
 * Joins a text channel to its user. OnTX sends through the TX delegate after a runaway rate guard
 * and CheckBeforeTX. OnRX stamps incoming text with its arrival time into RXQ, sets WaitRXEvent
 * and raises RX_received. When built from an AMThread, WaitRXEvent is that thread's ThreadWait, so
 * received text wakes its worker.
 */
using System;
using System.Collections.Concurrent;

namespace TalraTix {
    public class RXTX_ {
        public bool Debug;

        public string Name;

        public Action<string> TX;
        public object UserObject;
        public AMCEvent WaitRXEvent;
        private int rCnt;
        private DateTime LastRun;
        public event EventHandler RX_received;

        public void OnRX_received() {
            if (RX_received != null) RX_received(this, EventArgs.Empty);
        }

        public void ResetRun() => rCnt = 0;

        /// <summary>
        /// rCnt counts sends since LastRun. Within a minute, the call that raises it to
        /// RunAwayCntPerMinute is dropped: with 200, calls 1 to 199 go out and later ones are
        /// dropped, and the first three drops log an error. After a minute the count restarts. If
        /// the count went above the limit, sends stay blocked until 60 minutes after LastRun or
        /// until ResetRun.
        /// </summary>
        public void OnTX(string tx) {
            try {
                LastTX = AM.Now;
                var tm = (LastTX - LastRun).TotalMinutes;
                if (tm >= 1) {
                    if (rCnt > RunAwayCntPerMinute && tm < 60) return;
                    LastRun = LastTX;
                    rCnt = 1;
                } else {
                    if (++rCnt >= RunAwayCntPerMinute) {
                        if (rCnt < RunAwayCntPerMinute + 3) AM.Error(this + "RunAway TX tripped, ignored tx");
                        return;
                    }
                }

                if (Debug) AM.Notice("TX: " + tx);

                if (CheckBeforeTX())
                    TX(tx);
            }
            catch (Exception e) {
                AM.Ex(e, this + "OnRX");
            }
        }

        public void OnRX(string rx) {
            try {
                LastRX = AM.Now;
                if (Debug) AM.Notice("RX: " + rx);
                RXQ.Enqueue(new ExpArgs<string>(rx));
                WaitRXEvent.Set();
                OnRX_received();
            }
            catch (Exception e) {
                AM.Ex(e, this + "OnRX");
            }
        }

        public RXTX_(Action<string> tx, AMThread thread, string name = null)
            : this(tx, name ?? thread.ThreadName, thread.ThreadWait, thread) { }

        public DateTime LastTX = DateTime.MinValue;
        public DateTime LastRX = DateTime.MinValue;
        public Func<bool> CheckBeforeTX = () => true;
        /// <summary>
        /// Received text with its arrival time, for a consumer to dequeue.
        /// </summary>
        public readonly ConcurrentQueue<ExpArgs<string>> RXQ = new ConcurrentQueue<ExpArgs<string>>();
        public int RunAwayCntPerMinute = 200;

        public RXTX_(Action<string> tx = null, string name = null, AMCEvent waitEvent = null, object userObject = null) {
            TX = tx ?? (x => AM.Notice(this + "TX not connected"));
            Name = name ?? "RXTX";
            WaitRXEvent = waitEvent ?? new AMCEvent();
            UserObject = userObject;
        }


        public override string ToString() => $"[{Name}]";
    }
}
