/*
 * Runs a caller-supplied loop action repeatedly on a background worker and feeds it jobs by
 * priority. Enqueue puts a job_ into one of the Queues, sets ThreadWait and calls TryStart, so the
 * worker is launched on demand. The loop is expected to call WaitQueues, WaitQueuesNext or
 * WaitUntil, which run at most one pending job per call or else block on ThreadWait. cThread holds
 * sLockSync for the worker's whole life, and launched records that a worker has been launched, so
 * one instance runs one worker at a time. Stop, also hooked to AM.Stopping, clears Running and
 * wakes the worker so its while loop ends.
 */
using System;
using System.Collections.Generic;

namespace TalraTix {
    public class AMThread {
        private readonly object sLockSync = new object();
        private bool launched;
        /// <summary>
        /// Every call of loop in cThread and every DoNow and GetNow call goes through this object,
        /// so outside work is run through the same object as the loop.
        /// </summary>
        public readonly AMSafeBase loop_sync = new AMSafeBase("");
        public readonly AMSafeBase Queues_sync = new AMSafeBase("");
        public string ThreadName;
        public readonly AMCEvent ThreadWait;
        public readonly Action loop;
        /// <summary>
        /// One queue per priority level; WaitQueues drains index 0 first.
        /// </summary>
        public readonly Queue<job_>[] Queues;

        public bool Enqueue(Action callBack, string msg, int priority = 0) =>
            Enqueue<object>(null, _ => callBack(), msg, priority);

        public bool Enqueue<T>(T args, Action<T> callBack, string msg, int priority = 0) =>
            Enqueue(new job_(args, o => callBack((T)o), msg), priority);

        /// <summary>
        /// Priority is used as an index as given, unlike WaitQueues and ClearQueues, which clamp
        /// it, so it must lie between 0 and Queues.Length - 1. Setting ThreadWait wakes a worker
        /// blocked in a wait, so the new job runs without waiting out the timeout.
        /// </summary>
        public bool Enqueue(job_ job, int priority = 0) =>
            Queues_sync.GetCatch(job, o => {
                Queues[priority].Enqueue(o);
                ThreadWait.Set();
                TryStart(true);
                return true;
            }, this + ".Enqueue");

        /// <summary>
        /// Text the loop can set to name its current step; it is cleared before each pass and added
        /// to the log label when an exception escapes the pass.
        /// </summary>
        public string ProcessStep = string.Empty;

        public AMThread(string name, Action loop, int queues = 1) {
            ThreadName = name;
            ThreadWait = new AMCEvent();
            this.loop = loop;
            Queues = AM.ArrayOf(n => new Queue<job_>(), queues);
            // Application shutdown stops this thread as well.
            AM.Stopping += (s, e) => Stop();
        }

        public bool Running { get; private set; }

        /// <summary>
        /// Returns true only when this call launched the worker, and false when the lock is held
        /// elsewhere (a running worker holds it) or a worker is already recorded as launched. An
        /// exception is logged and, when shouldThrow is set, rethrown after the lock is released.
        /// </summary>
        public bool TryStart(bool shouldThrow = true) {
            Exception e = null;
            var entered = false;
            // Set before the worker starts, so the while loop in cThread does not end at once;
            // this also undoes a Running of false left by Stop.
            Running = true;
            try {
                // The lock is held only while cThread is launched; cThread takes it again and
                // holds it while it runs.
                entered = AMCMonitor.TryEnter(sLockSync);
                ThreadWait.Set();
                if (entered && !launched) {
                    AM.Invoke(() => cThread(), this + ".cThread");
                    launched = true;
                }
                else
                    return false;
            }
            catch (Exception ex) {
                e = ex;
                AM.Ex(ex, this + ".TryStart");
            }
            finally {
                if (entered) AMCMonitor.Exit(sLockSync);
            }

            if (shouldThrow && e != null) throw e;
            return entered;
        }

        /// <summary>
        /// Discards the jobs waiting in queues 0 through priority; the default 99 is clamped to the
        /// last queue, so it clears every queue. Each queue that is not empty is logged with its
        /// count before it is cleared.
        /// </summary>
        public void ClearQueues(int priority = 99) {
            Queues_sync.DoCatch(() => {
                priority = priority >= Queues.Length ? Queues.Length - 1 : priority;
                for (var i = 0; i <= priority; i++)
                    if (Queues[i].Count > 0) {
                        AM.Notice(this + $".ClearQueues[{i}]: {Queues[i].Count} items");
                        Queues[i].Clear();
                    }
            }, this + "ClearQueues");
        }

        public bool WaitQueuesNext(DateTime next) => WaitQueuesNext(99, next, DateTime.MinValue);

        public bool WaitQueuesNext(DateTime next, DateTime expire) => WaitQueuesNext(99, next, expire);

        public bool WaitQueuesNext(int priority, DateTime next) => WaitQueuesNext(priority, next, DateTime.MinValue);

        /// <summary>
        /// Runs one pending job if there is one and returns true. Otherwise it returns false once
        /// next is within 1 ms; if not, it waits on ThreadWait until next (at most 10 s, less if
        /// the event is set) and returns true. For example, with next 250 ms ahead it waits up to
        /// 250 ms. A loop can call it until it returns false and then do its timed work.
        /// </summary>
        public bool WaitQueuesNext(int priority, DateTime next, DateTime expire) {
            if (WaitQueues(expire, priority, 0)) return true;

            var now = AM.Now;
            if (next <= now.AddMilliseconds(1)) return false;

            WaitQueues(expire, priority, (next - now).TotalMilliseconds);
            return true;
        }

        public bool CheckQueues(int priority = 99) => WaitQueues(priority, 0);

        public bool WaitQueuesMS(double ms) => WaitQueues(99, ms);

        public bool WaitQueues(int priority = 99, double ms = 10000) => WaitQueues(DateTime.MinValue, priority, ms);

        /// <summary>
        /// Scans queues 0 through priority (clamped) in order and runs the first job created at or
        /// after expire, then returns true at once. Each call therefore runs one job at most, and
        /// higher-index queues wait while lower ones have work. Older jobs are dequeued without
        /// running and counted in a warning; DateTime.MinValue expires nothing. If no job ran, it
        /// waits on ThreadWait for ms, capped at 10000, unless ms is 1 or less, and returns false.
        /// </summary>
        public bool WaitQueues(DateTime expire, int priority = 99, double ms = 10000) {
            if (Queues_sync.GetCatch(() => {
                priority = priority >= Queues.Length ? Queues.Length - 1 : priority;
                for (var i = 0; i <= priority; i++) {
                    var expired = 0;
                    while (Queues[i].Count > 0) {
                        var t = Queues[i].Dequeue();
                        if (t.Created < expire)
                            expired++;
                        else {
                            if (expired > 0) AM.Warn($"WaitQueues[{i}]: {expired} jobs expired");
                            try {
                                t.Run();
                            }
                            catch (Exception e) {
                                AM.Ex(e, this + ".job.Run()");
                            }

                            return true;
                        }
                    }

                    if (expired > 0) AM.Warn($"WaitQueues[{i}]: {expired} jobs expired");
                }

                return false;
            }, this + "WaitQueues")) return true;

            if (ms > 1)
                ThreadWait.Wait(ms > 10000 ? 10000 : (int)ms);
            return false;
        }

        /// <summary>
        /// Returns false without waiting when expires is within 1 ms, so a caller can loop on it.
        /// Otherwise it waits at most 10 s per call; the event being set ends the wait early, and
        /// the call still returns true.
        /// </summary>
        public bool WaitUntil(DateTime expires, DateTime now = default) {
            now = now == default ? AM.Now : now;
            if (now >= expires) return false;

            var timespan = (expires - now).TotalMilliseconds;
            if (timespan <= 1) return false;
            ThreadWait.Wait(timespan > 10000 ? 10000 : (int)timespan);
            return true;
        }


        /// <summary>
        /// ThreadWait is set last, so a worker blocked in a wait wakes, returns from loop and sees
        /// Running is false.
        /// </summary>
        public void Stop() {
            Running = false;
            OnThreadStopping();
            ThreadWait.Set();
        }

        public event EventHandler ThreadStarted;
        public event EventHandler ThreadStopping;
        public event EventHandler ThreadEnding;

        protected virtual void OnThreadStarted() {
            if (ThreadStarted != null)
                try {
                    ThreadStarted(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    AM.Ex(e, this + ".ThreadStarted");
                }
        }

        protected virtual void OnThreadStopping() {
            if (ThreadStopping != null)
                try {
                    ThreadStopping(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    AM.Ex(e, this + ".ThreadStopping");
                }
        }

        protected virtual void OnThreadEnding() {
            if (ThreadEnding != null)
                try {
                    ThreadEnding(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    AM.Ex(e, this + ".ThreadEnding");
                }
        }

        private void cThread() {
            try {
                AMCMonitor.Enter(sLockSync);
                AM.Notice($"*** Started Thread {ThreadName} ***");

                OnThreadStarted();

                // Each pass resets ThreadWait before loop runs, so a Set made after the reset
                // stays signalled and the next wait inside loop returns at once.
                while (Running) {
                    ProcessStep = string.Empty;
                    try {
                        AM.Sleep(1);
                        ThreadWait.Reset();
                        loop_sync.DoCatch(() => {
                            try {
                                loop();
                            }
                            catch (Exception e) {
                                AM.Ex(e, this + ".loop");
                            }
                        }, "");
                    }
                    catch (Exception e) {
                        AM.Ex(e, this + ".loop." + ProcessStep);
                    }
                }
            }
            catch (Exception e) {
                AM.Ex(e, $"*** Could not enter Thread {ThreadName} ***");
            }
            finally {
                // Clearing launched before the lock is released lets a later TryStart launch a new
                // worker.
                launched = false;
                AMCMonitor.Exit(sLockSync);
            }

            // This runs after the lock is released, so a ThreadEnding handler can launch a new
            // worker with TryStart.
            AM.Notice($"*** Exiting Thread {ThreadName} ***");
            OnThreadEnding();
        }

        /// <summary>
        /// Runs act on the calling thread through loop_sync. The log label is msgo, or this +
        /// ".DoNow ", followed by msg.
        /// </summary>
        public void DoNow<T>(T arg, Action<T> act, object msgo = null, string msg = "") {
            loop_sync.DoCatch(() => act(arg), (msgo ?? this + ".DoNow ") + msg);
        }

        public void DoNow(Action act, object msgo = null, string msg = "") {
            loop_sync.DoCatch(() => act(), (msgo ?? this + ".DoNow ") + msg);
        }

        /// <summary>
        /// Same as DoNow, but returns act's result through loop_sync.GetCatch.
        /// </summary>
        public R GetNow<T, R>(T arg, Func<T, R> act, object msgo = null, string msg = "") {
            return loop_sync.GetCatch(() => act(arg), (msgo ?? this + ".GetNow") + msg);
        }

        public R GetNow<R>(Func<R> act, object msgo = null, string msg = "") {
            return loop_sync.GetCatch(() => act(), (msgo ?? this + ".GetNow") + msg);
        }

        public override string ToString() => ThreadName;
    }
}
