using TalraTix;

/// <summary>
/// A device whose signals are driven from a SIMPL+ module through TriDeviceSP0: inputs pulses (IPs), digital,
/// analog and serial inputs (IDs, IAs, ISs) and parameters (PDs, PAs, PSs). Each device is known by
/// Prefix + ID, the key the module's wrapper joins it by.
/// </summary>
public abstract class TriDevice : IDevice
{
    static readonly Dictionary<string, TriDevice> Devices = new();

    public readonly List<Observable<bool>> IPs = new(), IDs = new(), PDs = new();
    public readonly List<Observable<int>> IAs = new(), PAs = new();
    public readonly List<Observable<string>> ISs = new(), PSs = new();

    public TriDevice(string id, string name, object userObject)
    {
        ID = id; Name = name ?? id; UserObject = userObject;
        IsOnline = new Observable<bool>(Name + "_Online", this);
        lock (Devices) Devices[Key] = this;
    }

    public virtual int Debug { get; set; }
    public virtual string Prefix => "";
    public string Key => Prefix + ID;
    public string ID { get; }
    public string Name { get; }
    public Observable<bool> IsOnline { get; }
    public object UserObject { get; set; }
    public Func<object, string, int> DoCmd { get; protected set; } = (_, _) => 0;

    /// <summary>Joins a SIMPL+ wrapper to the device of the same key.</summary>
    public static void Register(TriDeviceSP0 sp)
    {
        lock (Devices)
            if (!Devices.TryGetValue(sp.Key, out var dev)) throw new KeyNotFoundException("TriDevice " + sp.Key);
            else sp.Dev = dev;
    }

    /// <summary>The module has set its parameters: the device is online.</summary>
    public virtual void InitFinished() => IsOnline.SetValue(true);

    public void SetIP(List<Observable<bool>> list, int ix) { list[ix].SetValue(true); list[ix].SetValue(false); }
    public void SetI<T>(List<Observable<T>> list, int ix, T val) where T : IEquatable<T> => list[ix].SetValue(val);
    public void SetP<T>(List<Observable<T>> list, int ix, T val) where T : IEquatable<T> => list[ix].SetValue(val);

    public override string ToString() => GetType().Name + $"[{Key}]";
}
