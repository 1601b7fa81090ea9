namespace TalraTix;

/// <summary>
/// Subscribers of an owner (zones following a master zone, receivers of a transmitter): a subscriber has
/// one master at a time, which it keeps through getMaster/setMaster; the bound signals of the owner are
/// copied to every subscriber.
/// </summary>
public class AMSubscribe<TOwner, TSub> where TOwner : class where TSub : class
{
    public readonly string ID;
    public readonly TOwner Owner;
    readonly Func<TSub, TOwner> getMaster;
    readonly Action<TSub, TOwner> setMaster;
    readonly Func<TOwner, AMSubscribe<TOwner, TSub>> getList;
    readonly List<Action<TSub>> binds = new();
    public readonly List<TSub> Subscribed = new();
    public Action<TSub> SubscribedAction, UnSubscribedAction;

    public AMSubscribe(string id, TOwner owner, Func<TSub, TOwner> getMaster, Action<TSub, TOwner> setMaster,
        Func<TOwner, AMSubscribe<TOwner, TSub>> getList)
    {
        ID = id; Owner = owner; this.getMaster = getMaster; this.setMaster = setMaster; this.getList = getList;
    }

    public void Subscribe(TSub sub)
    {
        var old = getMaster(sub);
        if (old == Owner && Subscribed.Contains(sub)) return;
        if (old != null && old != Owner) getList(old)?.UnSubscribe(sub);
        lock (Subscribed) Subscribed.Add(sub);
        setMaster(sub, Owner);
        foreach (var b in binds) b(sub);
        SubscribedAction?.Invoke(sub);
    }

    public void UnSubscribe(TSub sub)
    {
        bool removed;
        lock (Subscribed) removed = Subscribed.Remove(sub);
        if (!removed) return;
        if (getMaster(sub) == Owner) setMaster(sub, null);
        UnSubscribedAction?.Invoke(sub);
    }

    public void UnSubscribeAll()
    {
        foreach (var s in Snapshot()) UnSubscribe(s);
    }

    public void DoAll(Action<TSub> act)
    {
        foreach (var s in Snapshot()) act(s);
    }

    TSub[] Snapshot() { lock (Subscribed) return Subscribed.ToArray(); }

    /// <summary>The analog value of src goes to sel(subscriber) now and on every change.</summary>
    public void BindSig(ISig2 src, Func<TSub, ISig2> sel) => bind(src, s => sel(s).SetVal(src.Val));

    /// <summary>The serial value of src goes to sel(subscriber) now and on every change.</summary>
    public void BindSigS(ISig2 src, Func<TSub, ISig2> sel) => bind(src, s => sel(s).SetVal(src.ValS));

    void bind(ISig2 src, Action<TSub> copy)
    {
        binds.Add(copy);
        src.SigChanged += (_, _) => DoAll(copy);
    }

    public override string ToString() => GetType().Name + $"[{ID}]";
}
