/*
 * Runs a loop delegate repeatedly on one long-running task and feeds it prioritized jobs.
 * Producers call Enqueue, which adds a job_ to Queues[priority] under Queues_sync, signals
 * ThreadWait and calls TryStart so that the worker task exists. The worker (cThread) holds
 * sLockSync for its whole life. While Running is set, it resets ThreadWait and runs loop under
 * loop_sync. loop can drain work through WaitQueues or WaitQueuesNext, which run at most one job
 * per call, lowest queue index first. DoNow and GetNow run code on the caller's thread but
 * serialize it with loop iterations through loop_sync. Stop clears Running, wakes the worker and
 * waits for its task.
 */
namespace TalraTix;

using Crestron.SimplSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

public class AMThread2
{
    public string ThreadName;
    public readonly AMCEvent ThreadWait;
    public readonly Action loop;

    /// <summary>
    /// One FIFO per priority level, touched only under Queues_sync; WaitQueues serves index 0
    /// first.
    /// </summary>
    public readonly Queue<job_>[] Queues;

    /// <summary>
    /// Task running cThread; TryStart replaces it only after it has completed.
    /// </summary>
    public Task TaskEngine;

    public bool Enqueue(Action callBack, string msg, int priority = 0) =>
        Enqueue<object?>(null, _ => callBack(), msg, priority);

    public bool Enqueue<T>(T args, Action<T> callBack, string msg, int priority = 0)
    {
        return Enqueue(new job_(args, o => callBack((T)o!), msg), priority);
    }
        
    /// <summary>
    /// A priority outside the range of Queues makes the array index throw inside GetCatch, which
    /// logs it and returns false; a throw from TryStart ends the same way. Because TryStart sets
    /// Running, an Enqueue after Stop starts the worker again.
    /// </summary>
    public bool Enqueue(job_ job, int priority = 0)
        => Queues_sync.GetCatch(job, o =>
        {
            Queues[priority].Enqueue(o);
            ThreadWait.Set();
            TryStart(true);
            return true;
        }, $"{this}.Enqueue");

    public void ClearQueues(int priority = 99) => Queues_sync.DoCatch(() =>
    {
        // A priority above the last queue is cut down to that queue, so the default 99 clears
        // every queue, and a negative value clears none.
        priority = priority >= Queues.Length ? Queues.Length - 1 : priority;
        for (int n = 0; n <= priority; n++)
        {
            var q = Queues[n];
            if (q.Count > 0)
            {
                AM.Notice($"{this}.ClearQueues[{n}]: {q.Count} items");
                q.Clear();
            }
        }
    }, $"{this}ClearQueues");

    public bool WaitQueuesNext(DateTime next) => WaitQueuesNext(99, next, DateTime.MinValue);

    public bool WaitQueuesNext(DateTime next, DateTime expire) => WaitQueuesNext(99, next, expire);

    public bool WaitQueuesNext(int priority, DateTime next) => WaitQueuesNext(priority, next, DateTime.MinValue);

    /// <summary>
    /// Returns false only when next has arrived (within 1 ms) and no job was pending. Otherwise it
    /// runs one pending job, or waits for a signal or until next, and returns true. For example,
    /// with empty queues and next 500 ms away, it blocks up to 500 ms and returns true. The caller
    /// keeps looping until a call returns false at next.
    /// </summary>
    public bool WaitQueuesNext(int priority, DateTime next, DateTime expire)
    {
        if (WaitQueues(expire, priority, 0)) return true;
        var now = AM.Now;
        if (next <= now.AddMilliseconds(1))
            return false;
        WaitQueues(expire, priority, (next - now).TotalMilliseconds);
        return true;
    }

    public bool CheckQueues(int priority = 99) => WaitQueues(priority, 0);

    public bool WaitQueuesMS(double ms) => WaitQueues(99, ms);

    public bool WaitQueues(int priority = 99, double ms = 10000) => WaitQueues(DateTime.MinValue, priority, ms);

    /// <summary>
    /// Scans queues 0 through priority in order. It dequeues and drops jobs created before expire
    /// (the default MinValue drops none), runs the first remaining job and returns true. The job
    /// runs while Queues_sync is held, so Enqueue calls from other threads wait until it finishes.
    /// A job that throws is logged and still counts as run.
    /// </summary>
    public bool WaitQueues(DateTime expire, int priority = 99, double ms = 10000)
    {
        if (Queues_sync.GetCatch(() =>
        {
            priority = priority >= Queues.Length ? Queues.Length - 1 : priority;
            for (int n = 0; n <= priority; n++)
            {
                var q = Queues[n];
                int expired = 0;
                while (q.Count > 0)
                {
                    var job = q.Dequeue();
                    if (job.Created < expire)
                    {
                        expired++;
                        continue;
                    }

                    if (expired > 0) AM.Warn($"WaitQueues[{n}]: {expired} jobs expired");
                    try { job.Run(); }
                    catch (Exception e)
                    {
                        AM.Ex(e,$"{this}.job.Run()");
                    }
                    return true;
                }

                if (expired > 0) AM.Warn($"WaitQueues[{n}]: {expired} jobs expired");
            }
            return false;
        }, $"{this}WaitQueues"))
            return true;
            
        // Nothing ran, so this waits on ThreadWait for ms, capped at 10000, and returns false even
        // if a signal arrived; the next call picks up the job. An ms of 1 or less returns without
        // waiting.
        if (ms > 1)
            ThreadWait.Wait(ms > 10000 ? 10000 : (int)ms);
        return false;
    }

    /// <summary>
    /// Held by cThread for as long as the worker runs; TryStart calls TryEnter on it so that a
    /// second worker is not started.
    /// </summary>
    private readonly object sLockSync = new();
    /// <summary>
    /// Serializes each loop iteration with DoNow and GetNow calls.
    /// </summary>
    public readonly AMSafeBase loop_sync = new("");
    public readonly AMSafeBase Queues_sync = new("");

    /// <summary>
    /// Cleared before each iteration; loop can set it so that an exception caught outside loop_sync
    /// names the step.
    /// </summary>
    public string ProcessStep = string.Empty;

    public AMThread2(string name, Action loop, int queues = 1)
    {
        this.ThreadName = name;
        ThreadWait = new AMCEvent();
        this.loop = loop;
        // queues sets the number of priority levels, so valid priorities run from 0 to queues - 1.
        Queues = AM.ArrayOf(_ => new Queue<job_>(), queues);

        AM.Stopping += (_, _) => Stop();
    }

    public bool Running
    {
        get;
        private set;
    }

    public void HeartBeat() => TryStart(false);

    /// <summary>
    /// Sets Running and signals ThreadWait, then starts a new cThread task only if sLockSync is
    /// free and TaskEngine is absent or completed; it returns true only when both hold. A running
    /// worker holds sLockSync, so TryEnter from other threads fails and nothing new is started.
    /// </summary>
    public bool TryStart(bool shouldThrow = true)
    {
        Exception? ex2 = null;
        var ok = false;
        Running = true;
        try
        {
            ok = AMCMonitor.TryEnter(sLockSync);
            ThreadWait.Set();
            if (ok && (TaskEngine == null || TaskEngine.IsCompleted))
                TaskEngine = Task.Factory.StartNew((Action)cThread, TaskCreationOptions.LongRunning);
            else
                return false;
        }
        catch (Exception ex)
        {
            ex2 = ex;
            AM.Ex(ex, $"{this}.TryStart");
        }
        finally
        {
            if (ok)
                AMCMonitor.Exit(sLockSync);
        }
        // Exceptions are always logged, and rethrown only when shouldThrow is set; HeartBeat
        // passes false.
        if (shouldThrow & ex2 != null)
            throw ex2;
        return ok;
    }

    /// <summary>
    /// ThreadStopping is raised before the worker is woken. The call then blocks until the current
    /// loop iteration returns and cThread exits.
    /// </summary>
    public void Stop()
    {
        Running = false;
        OnThreadStopping();
        ThreadWait.Set();
        TaskEngine?.Wait();
    }

    #region Events

    /// <summary>
    /// Event raised when the thread has started.
    /// </summary>
    public event EventHandler? ThreadStarted;

    /// <summary>
    /// Event raised when the thread is about to be finished.
    /// </summary>
    public event EventHandler? ThreadStopping;

    /// <summary>
    /// Event raised when the thread is finished.
    /// </summary>
    public event EventHandler? ThreadEnding;

    /// <summary>
    /// Raises the <see cref="E:ThreadStarted" /> event. This is not always a safe
    /// thread execution.
    /// Override this method if you need to change the base behavior.
    /// </summary>
    protected virtual void OnThreadStarted()
    {
        // Copying the delegate to a local first means a concurrent unsubscribe cannot clear it
        // between the null check and the call.
        var handler = ThreadStarted;
        if (handler != null)
            try { handler(this, EventArgs.Empty); }
            catch (Exception ex) { AM.Ex(ex, $"{this}.ThreadStarted"); }
    }

    /// <summary>
    /// Raises the <see cref="E:ThreadStopping" /> event. This is not always a safe
    /// thread execution.
    /// Override this method if you need to change the base behavior.
    /// </summary>
    protected virtual void OnThreadStopping()
    {
        var handler = ThreadStopping;
        if (handler != null)
            try { handler(this, EventArgs.Empty); }
            catch (Exception ex) { AM.Ex(ex, $"{this}.ThreadStopping"); }
    }

    /// <summary>
    /// Raises the <see cref="E:ThreadEnding" /> event. This is not always a safe
    /// thread execution.
    /// Override this method if you need to change the base behavior.
    /// </summary>
    protected virtual void OnThreadEnding()
    {
        var handler = ThreadEnding;
        if (handler != null)
            try { handler(this, EventArgs.Empty); }
            catch (Exception ex) { AM.Ex(ex, $"{this}.ThreadEnding"); }
    }

    /// <summary>
    /// This is the internal method that does the thread processing, and
    /// calls the <see cref="loop" /> action while the thread is running.
    /// Exceptions thrown by the loop are logged.
    /// </summary>
    private void cThread()
    {
        try
        {
            // Taken for the lifetime of the worker, so TryStart on other threads sees the worker
            // as busy.
            AMCMonitor.Enter(sLockSync);
            AM.Notice("*** Started Thread " + ThreadName + " ***");
            OnThreadStarted();
            while (Running)
            {
                ProcessStep = string.Empty;
                try
                {
                    AM.Sleep(1d);
                    // Reset comes before loop, so a Set from Enqueue during the iteration stays
                    // set and the next wait inside loop returns at once. A Set that lands before
                    // the Reset is cleared, but its job is still queued, and WaitQueues checks the
                    // queues before it waits.
                    ThreadWait.Reset();
                    loop_sync.DoCatch(() =>
                    {
                        try
                        {
                            loop();
                        }
                        catch (Exception ex)
                        {
                            AM.Ex(ex, $"{this}.loop");
                        }
                    }, "");
                }
                catch (Exception ex)
                {
                    // Catches failures outside loop itself, such as from the sleep or the reset.
                    AM.Ex(ex, $"{this}.loop.{ProcessStep}");
                }
            }
        }
        catch (Exception ex)
        {
            AM.Ex(ex, "*** Could not enter Thread " + ThreadName + " ***");
        }
        finally
        {
            AMCMonitor.Exit(sLockSync);
        }

        // Reached once Running is cleared or entering the lock failed; ThreadEnding is raised
        // after the lock has been released.
        AM.Notice("*** Exiting Thread " + ThreadName + " ***");
        OnThreadEnding();
    }
    #endregion

    /// <summary>
    /// Runs act on the calling thread while holding loop_sync. It therefore waits for any current
    /// loop iteration to finish, and the worker cannot start another iteration meanwhile. Failures
    /// are logged, not thrown.
    /// </summary>
    public void DoNow<T>(T arg, Action<T> act, object? msgo = null, string msg = "") =>
        loop_sync.DoCatch(() => act(arg), (msgo ?? $"{this}.DoNow ") + msg);

    public void DoNow(Action act, object? msgo = null, string msg = "") =>
        loop_sync.DoCatch(() => act(), (msgo ?? $"{this}.DoNow ") + msg);

    /// <summary>
    /// If act throws, the result is default(R), which is null for reference types despite the
    /// non-nullable return.
    /// </summary>
    public R GetNow<T, R>(T arg, Func<T, R> act, object? msgo = null, string msg = "") =>
        loop_sync.GetCatch(() => act(arg), (msgo ?? $"{this}.GetNow") + msg)!;

    public R GetNow<R>(Func<R> act, object? msgo = null, string msg = "") =>
        loop_sync.GetCatch(() => act(), (msgo ?? $"{this}.GetNow") + msg)!;

    public override string ToString() => ThreadName;
}
