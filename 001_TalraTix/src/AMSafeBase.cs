/*
 * Wraps delegate calls in a per-instance lock (SyncRoot) with optional pacing, and logs exceptions
 * instead of letting them escape. Each Do, DoCatch, GetCatch, DoAsync and GetAsync body follows
 * one pattern: enter SyncRoot, call WaitPaceMS, run the delegate, then release the lock in finally
 * only if Enter succeeded. Calls on the same instance are therefore serialized, and their starts
 * are spaced by PaceMS. DoCatch reports success as a bool, GetCatch and GetAsync return default on
 * failure, and Do logs and then rethrows. TryEnter and TryInvoke skip the work instead of waiting
 * when the lock is busy.
 */
namespace TalraTix;

using System.Threading.Tasks;

public class AMSafeBase
{
    public string Name { get; set; }
    public readonly object SyncRoot = new();
    public readonly AMCEvent SyncWait = new();
    public object? UserObject;
    /// <summary>
    /// Earliest time the next paced call may start; MinValue means the first call never waits. The
    /// guarded methods call WaitPaceMS, which reads and writes this, while they hold SyncRoot.
    /// </summary>
    private DateTime NextWait = DateTime.MinValue;
    /// <summary>
    /// Minimum spacing in milliseconds between the starts of guarded calls; 0 turns pacing off.
    /// </summary>
    public int PaceMS;

    public AMSafeBase(string name = "") { Name = name; }
    public override string ToString() => $"[AMSafeBase.{Name}]";

    protected const ushort u0 = 0;
    protected const ushort u1 = 1;
    protected const ushort u2 = 2;
    protected static readonly Action NOP = () => { };

    /// <summary>
    /// Sleeps while NextWait is still ahead, then sets NextWait to PaceMS past the time after the
    /// sleep. With PaceMS 100, a call made 30 ms after the previous one finds NextWait 70 ms ahead
    /// and sleeps that remainder, bounded by the Clamp call to between 1 and PaceMS. The following
    /// call then cannot start for another 100 ms.
    /// </summary>
    public void WaitPaceMS()
    {
        if (PaceMS == 0) 
            return;

        var now = AM.Now;
        if (NextWait > now)
            AM.Sleep((int)((NextWait - now).TotalMilliseconds.Clamp(1d, PaceMS)));
        NextWait = AM.Now.AddMilliseconds(PaceMS);
    }

    /// <summary>
    /// Logs msg through AM.Debug at level 0, then behaves exactly like DoCatch; DebugGetCatch does
    /// the same around GetCatch.
    /// </summary>
    public bool DebugDoCatch(Action act, string msg)
    {
        AM.Debug(0, msg);
        return DoCatch(act, msg);
    }

    public T? DebugGetCatch<T>(Func<T> fun, string msg)
    {
        AM.Debug(0, msg);
        return GetCatch(fun, msg);
    }

    public void Invoke(Action act, string msg, Action<bool>? callBack = null) =>
        Invoke<object?>(null, o => act(), msg, callBack);

    /// <summary>
    /// Hands the work to AM.Invoke. The delegate it passes runs act through DoCatch, so the work
    /// still takes SyncRoot and is paced. It then gives DoCatch's success flag to callBack and ends
    /// with a short AM.Sleep.
    /// </summary>
    public void Invoke<T>(T o, Action<T> act, string msg, Action<bool>? callBack = null) =>
        AM.Invoke(o, o1 =>
        {
            var r = DoCatch(o1, act, msg);
            callBack?.Invoke(r);
            AM.Sleep(1d);
        }, msg);

    /// <summary>
    /// Returns false at once if SyncRoot is held by another thread. Otherwise it calls Invoke while
    /// holding the lock and returns true, even if Invoke threw, since that exception is only
    /// logged.
    /// </summary>
    public bool TryInvoke(Action loop, string msg)
    {
        if (!AMCMonitor.TryEnter(SyncRoot)) return false;
        try
        {
            Invoke(loop, msg);
        }
        catch (Exception e)
        {
            AM.Ex(e, msg);
        }
        finally
        {
            AMCMonitor.Exit(SyncRoot);
        }
        return true;
    }

    /// <summary>
    /// Ejecuta loop solo si se obtiene el bloqueo sin esperar;
    /// devuelve false si el bloqueo no esta disponible
    /// </summary>
    public bool TryEnter(Action loop, string msg)
    {
        if (!AMCMonitor.TryEnter(SyncRoot)) return false;
        try
        {
            loop();
        }
        catch (Exception e)
        {
            AM.Ex(e, msg);
        }
        finally
        {
            AMCMonitor.Exit(SyncRoot);
        }
        // true means the lock was obtained and loop ran, not that loop succeeded.
        return true;
    }

    public Task DoAsync(Action act, object sender, string msg) =>
        DoAsync<object?>(null, (s, e) => act(), sender, msg);

    public Task DoAsync<T>(T args, Action<T> act, object sender, string msg) =>
        DoAsync(args, (s, e) => act(e), sender, msg);

    /// <summary>
    /// Runs act on a new task; args, act, sender and msg travel as the task's state tuple.
    /// Exceptions are logged with this, sender and msg and then swallowed, so the returned Task
    /// completes normally even when act fails.
    /// </summary>
    public Task DoAsync<T>(T args, Action<AMSafeBase, T> act, object sender, string msg) => Task.Factory.StartNew(o0 =>
    {
        var o = (o0 as Tuple<T, Action<AMSafeBase, T>, object, string>)!;
        var locked = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            o.Item2(this, o.Item1);
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{o.Item3}{o.Item4}");
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
    }, new Tuple<T, Action<AMSafeBase, T>, object, string>(args, act, sender, msg));

    public Task<R?> GetAsync<R>(Func<R> act, string msg) =>
        GetAsync<object?, R>(null, (s, e) => act(), msg);

    public Task<R?> GetAsync<T, R>(T args, Func<T, R> act, string msg) =>
        GetAsync(args, (s, e) => act(e), msg);

    /// <summary>
    /// The task's result is act's value, or default when act throws; the exception is logged, not
    /// rethrown.
    /// </summary>
    public Task<R?> GetAsync<T, R>(T args, Func<AMSafeBase, T, R> act, string msg) => Task.Factory.StartNew(o0 =>
    {
        var o = (o0 as Tuple<T, Func<AMSafeBase, T, R>, string>)!;
        var locked = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            return o.Item2(this, o.Item1);
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{o.Item3}");
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
        return default;
    }, new Tuple<T, Func<AMSafeBase, T, R>, string>(args, act, msg));

    public bool DoCatch(Action act, string msg)
    {
        // locked stays false if Enter throws, so finally never calls Exit on a lock this thread
        // did not take; every guarded method below uses the same flag.
        var locked = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            act();
            return true;
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{msg}");
            return false;
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
    }

    public bool DoCatch<T>(Action<T> act, string msg, T arg)
    {
        var locked = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            act(arg);
            return true;
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{msg}");
            return false;
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
    }

    public bool DoCatch<T1, T2>(Action<T1, T2> act, string msg, T1 arg1, T2 arg2)
    {
        var locked = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            act(arg1, arg2);
            return true;
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{msg}");
            return false;
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
    }

    /// <summary>
    /// Unlike DoCatch, this logs the failure and then rethrows it, after finally has released the
    /// lock.
    /// </summary>
    public void Do<T>(T o, Action<T> act, string msg)
    {
        var locked = false;
        Exception? ex = null;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            act(o);
        }
        catch (Exception e)
        {
            ex = e;
            AM.Ex(e, $"{this}{msg}");
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
        if (ex != null) throw ex;
    }


    /// <summary>
    /// sender is the empty string here, so the log prefix is just this followed by msg.
    /// </summary>
    public bool DoCatch<T>(T o, Action<T> act, string msg) =>
        DoCatch(o, act, "", msg);

    public bool DoCatch<T>(T o, Action<T> act, object sender, string msg)
    {
        var locked = false;
        var ok = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            act(o);
            ok = true;
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{sender}{msg}");
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
        return ok;
    }

    /// <summary>
    /// A delegate that itself returns default cannot be told apart from a failure, since both give
    /// default.
    /// </summary>
    public T? GetCatch<T>(Func<T> fun, string msg)
    {
        var locked = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            return fun();
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{msg}");
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
        return default;
    }

    public T? GetCatch<V, T>(V o, Func<V, T> fun, string msg)
    {
        var locked = false;
        try
        {
            AMCMonitor.Enter(SyncRoot);
            locked = true;
            WaitPaceMS();
            return fun(o);
        }
        catch (Exception e)
        {
            AM.Ex(e, $"{this}{msg}");
        }
        finally
        {
            if (locked)
                AMCMonitor.Exit(SyncRoot);
        }
        return default;
    }

    /// <summary>
    /// Shorthands that pass an empty message; the Invoke overload passes no callback.
    /// </summary>
    public bool DoCatch(Action act) => DoCatch(act, "");
    public bool DoCatch<T>(T o, Action<T> act) => DoCatch(o, act, "", "");
    public T? GetCatch<V, T>(V o, Func<V, T> fun) => GetCatch(o, fun, "");
    public void Invoke<T>(T o, Action<T> act) => Invoke(o, act, "");
}
