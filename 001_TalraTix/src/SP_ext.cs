using System;
using System.Collections.Generic;

public static class SP_ext
{
    /// <summary>
    /// Placeholder handlers: they log an error with the arguments, then run act if one is given.
    /// </summary>
    public static Action GetDefault(this Action a, string msg, Action act = null) =>
        () =>
        {
            TalraTix.AM.Error($"not set {msg}");
            if (act != null) act();
        };
    public static Action<T1> GetDefault<T1>(this Action<T1> a, string msg, Action<T1> act = null) =>
        (ix) =>
        {
            TalraTix.AM.Error($"not set({ix}) {msg}");
            if (act != null) act(ix);
        };
    public static Action<T1, T2> GetDefault<T1, T2>(this Action<T1, T2> a, string msg, Action<T1, T2> act = null) =>
        (ix, val) =>
        {
            TalraTix.AM.Error($"not set({ix}, {val}) {msg}");
            if (act != null) act(ix, val);
        };
}


/// <summary>
/// Pulse signal. The output ignores the value and only triggers the device pulse hook with the
/// index.
/// </summary>
public class SP_PSig : SP_Sig<bool>
{
    public SP_PSig(DevSP dev, string name, short outIx = -1, object userObject = null) 
        : base(dev, name, outIx, userObject)
    {
        if (IsOut) _setOut = v => { Dev._OP((ushort)outIx); };
    }
    /// <summary>
    /// A pulse always carries true.
    /// </summary>
    public void SetValue() => SetValue(true);
}

public class SP_DSig : SP_Sig<bool>
{
    const ushort u0 = 0;
    const ushort u1 = 1;

    public SP_DSig(DevSP dev, string name, short outIx = -1, object userObject = null)
        : base(dev, name, outIx, userObject)
    {
        // The bool goes to the device as 1 or 0.
        if (IsOut) _setOut = v => { Dev._OD((ushort)outIx, (ushort)(v ? u1 : u0)); };
    }
    public void SetValue(ushort val) => base.SetValue(val != 0);
    public ushort GetValue() => Value ? u1 : u0;
}

public class SP_ASig : SP_Sig<int>
{
    public SP_ASig(DevSP dev, string name, short outIx = -1, object userObject = null)
        : base(dev, name, outIx, userObject)
    {
        // The cast wraps values outside 0..65535, e.g. 65536 → 0, -1 → 65535.
        if (IsOut) _setOut = v => { Dev._OA((ushort)outIx, (ushort)v); };
    }
    public ushort GetValue() => (ushort)Value;
}

public class SP_SSig : SP_Sig<string>
{
    public SP_SSig(DevSP dev, string name, short outIx = -1, object userObject = null)
        : base(dev, name, outIx, userObject)
    {
        if (IsOut) _setOut = v => { Dev._OS((ushort)outIx, v); };
        // Starts as an empty string rather than null.
        Value = "";
    }
    public string GetValue() => Value;
}

/// <summary>
/// Named observable tied to a device. A non-negative OutIx makes it an output whose values are also
/// written to the device.
/// </summary>
public class SP_Sig<T> : Observable<T> where T : IEquatable<T>
{
    public readonly DevSP Dev;
    public readonly short OutIx;
    public bool IsOut => OutIx >= 0;
    /// <summary>
    /// A no-op unless a subclass wires up an output.
    /// </summary>
    protected Action<T> _setOut = v => { };

    public SP_Sig(DevSP dev, string name, short outIx = -1, object userObject = null) : base(name, userObject)
    {
        Dev = dev;
        OutIx = outIx;
    }

    public override void SetValue(T value)
    {
        // For outputs, running under the device's Out_sync, the device is written first and the
        // stored value updates after. Inputs only update the stored value, via AM.Invoke.
        if (IsOut)
            Dev.Out_sync.Invoke(new { value }, o => { _setOut(o.value); base.SetValue(o.value); }, $"{this}.SetValue {value}");
        else
            TalraTix.AM.Invoke(new { value }, o => base.SetValue(o.value), $"{this}.SetValue {value}");
    }

}


public abstract class EngSP : DevSP
{
    public const string P = "ENG";
    public override string Prefix => P;

    /// <summary>
    /// Engines by id across the process; ids are unique.
    /// </summary>
    public static readonly System.Collections.Concurrent.ConcurrentDictionary<string, EngSP> EngineRegistry = 
        new System.Collections.Concurrent.ConcurrentDictionary<string, EngSP>();

    /// <summary>
    /// Devices of this engine, keyed by prefix and then by id.
    /// </summary>
    public readonly System.Collections.Concurrent.ConcurrentDictionary<
        string,//prefix
        System.Collections.Concurrent.ConcurrentDictionary<
            string,//id
            DevSP
        >
    > Registry = new System.Collections.Concurrent.ConcurrentDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, DevSP>>();

    protected EngSP() { }
    /// <summary>
    /// A duplicate id is logged, not thrown. ID is still set, but the engine stays unregistered.
    /// </summary>
    public void Init(string id)
    {
        ID = id;
        try
        {
            if (!EngineRegistry.TryAdd(ID, this))
                throw new ArgumentException("duplicate id");
        }
        catch (Exception e)
        {
            TalraTix.AM.Ex(e, $"{this}Init()");
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown prefix or id. Returns null when the device is not
    /// a T.
    /// </summary>
    public T GetDev<T>(string prefix, string id) where T : class => Registry[prefix][id] as T;

}


public abstract class DevSP
{
    public EngSP eng;
    public abstract string Prefix { get; }

    internal System.Action _Init;
    internal System.Action<ushort> _OP;
    internal System.Action<ushort, ushort> _OD, _OA;
    internal System.Action<ushort, string> _OS;

    /// <summary>
    /// Hooks start as logging placeholders, so an unwired call logs a notice instead of failing on
    /// null.
    /// </summary>
    public DevSP()
    {
        _Init = () => { TalraTix.AM.Notice($"{this}.Initialized not set"); };
        _OP = (ix) => { TalraTix.AM.Notice($"{this}.SetOP({ix}) not set"); };
        _OD = (ix, val) => { TalraTix.AM.Notice($"{this}.SetOD({ix}, {val}) not set"); };
        _OA = (ix, val) => { TalraTix.AM.Notice($"{this}.SetOA({ix}, {val}) not set"); };
        _OS = (ix, val) => { TalraTix.AM.Notice($"{this}.SetOS({ix}, {val}) not set"); };
    }

    public string ID { get; protected set; }
    internal readonly TalraTix.AMSafeBase Out_sync = new TalraTix.AMSafeBase("");
    /// <summary>
    /// The engine must already be registered through EngSP.Init. Failures are logged, and init2
    /// runs only after registration succeeds.
    /// </summary>
    public void Init(string engID, string id)
    {
        ID = id;
        Out_sync.Name = ToString();
        try
        {
            // A trailing "]" is stripped, so "A1]" registers as "A1".
            if (id.EndsWith("]")) ID = id.Substring(0, id.Length - 1);
            if (!EngSP.EngineRegistry.TryGetValue(engID, out eng))
                throw new ArgumentException($"engine id {engID} not registered");
            if (!eng.Registry.GetOrAdd(Prefix, new System.Collections.Concurrent.ConcurrentDictionary<string, DevSP>())
                .TryAdd(ID, this))
                throw new ArgumentException("duplicate id");
            init2();
        }
        catch (Exception e) { TalraTix.AM.Ex(e, $"{this}Init()"); }
    }
    protected abstract void init2();

    public override string ToString()
    {
        // e.g. "[ENG.main]".
        return "[" + Prefix + "." + ID + "]";
    }

}
