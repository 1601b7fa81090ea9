/*
 * Provides bounds-checked list and dictionary helpers, CSV joining, closure builders, observable
 * values with a shared name registry, and keypad device wrappers. Indexed Get and Set helpers do
 * not throw on a bad index. They report it through AM.Error and return default or do nothing.
 * Observable registers every instance by name in a static Registry, grouping repeated names into a
 * list. Observable<T>.SetValue first calls RemoteSet, then OnChanged, which stores Value and
 * passes the change to AM.Invoke. TriDeviceSP0 forwards indexed inputs to its Dev, and TriKeypad
 * builds its buttons, loads and inputs from sizes that fall back to the concrete class's Dev*
 * maxima.
 */
#nullable enable


using System;


using System.Collections.Concurrent;

using System.Collections.Generic;




using System.Diagnostics.CodeAnalysis;


using System.Linq;


using System.Runtime.CompilerServices;
using System.Text;



using TalraTix;



public static partial class lst_ext
{
    /// <summary>
    /// Writes val only when ix is within 0..Count-1. Otherwise nothing changes, and an error built
    /// from sender, msg, the index and the length goes to AM.Error.
    /// </summary>
    public static void Set<T>(this IList<T> arr, int ix, T val
 , object sender, string msg
 ) {
        if (ix >= 0 & ix < arr. Count) { arr[ix] = val; return; }
        AM.Error(sender?.ToString() + msg + string.Format(".Set[{0}], len {1}", ix, arr. Count));
    }
    /// <summary>
    /// Passes the existing element to set instead of replacing it. Exceptions thrown by set are
    /// caught and reported through AM.Ex with the same index text.
    /// </summary>
    public static void Set<T>(this IList<T> arr, int ix, Action<T> set
 , object sender, string msg
 ) {
        try
        {
        if (ix >= 0 & ix < arr. Count) { set(arr[ix]); return; }
        AM.Error(sender?.ToString() + msg + string.Format(".Set[{0}], len {1}", ix, arr. Count));
        }
        catch (Exception ex) { AM.Ex(ex, sender?.ToString() + msg + string.Format(".Set[{0}], len {1}", ix, arr. Count)); }
    }

    /// <summary>
    /// SortedList keeps Keys ascending, so the last key is the largest and the result is one past
    /// it. For example, keys {1, 2, 5} give 6, and an empty list gives 1.
    /// </summary>
    public static uint GetNextKey<T>(this SortedList<uint, T> dic)
    {
        if (dic.Count > 0) return dic.Keys[dic.Count - 1] + 1;
        return 1;
    }

    /// <summary>
    /// Any existing value is replaced by value, and the stored value is returned.
    /// </summary>
    public static TValue AddOrUpdate<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> d, TKey key, TValue value)
    {
        return d.AddOrUpdate(key, value, (k, v) => value);
    }
    /// <summary>
    /// Returns true when the key was new and added, and false when an existing entry was
    /// overwritten.
    /// </summary>
    public static bool AddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key, TValue value)
    {
        if(dic.ContainsKey(key))
        {
            dic[key] = value;
            return false;
        }
        else 
            dic.Add(key, value);
        return true;
    }

    /// <summary>
    /// On a miss, value holds the default left by TryGetValue and the message reads "own.msg key K
    /// not found".
    /// </summary>
    public static bool TryGetWithErrorMessage<TKey, TValue>(this IDictionary<TKey, TValue?> dic, TKey key, object own, string msg, out TValue? value)
    {
        if (dic.TryGetValue(key, out value)) return true;
        AM.Error(own + "."  + msg + string.Format(" key {0} not found", key));
        return false;
    }

    /// <summary>
    /// An existing key is left unchanged and logged with both its current and its rejected value.
    /// Only a new key is added, returning true.
    /// </summary>
    public static bool TryAddWithErrorMessage<TKey, TValue>
        (this IDictionary<TKey, TValue?> dic, TKey key, TValue? value, string messagePrefix = "")
    {
        if(dic.TryGetValue(key, out var val))
        {
            AM.Error(messagePrefix + string.Format("[{0}][{1}] could not add [{2}]", key, val, value));
            return false;
        }
        dic.Add(key, value);
        return true;
    }

    /// <summary>
    /// Sets bit l for each element. For example, {0, 3} gives 1 | 8 = 9, and repeated values set
    /// the same bit again.
    /// </summary>
    public static uint GetM(this IEnumerable<int> arr)
    {
        uint m = 0;
        foreach (var l in arr) m |= ((uint)1 << l);
        return m;
    }

    /// <summary>
    /// Trims from the end or appends newElement() results until Count equals len. A negative len
    /// makes RemoveRange throw, and that exception is caught and reported through AM.Ex.
    /// </summary>
    public static void Resize<T>(this List<T> lst, int len, Func<T> newElement)
    {
    try
        {
        if (len == lst.Count) return;
        if (len < lst.Count) lst.RemoveRange(len, lst.Count - len);
        while (lst.Count < len) lst.Add(newElement());
        }
        catch (Exception ex) { AM.Ex(ex, "AM.lst_ext.Resize " + len); }

    }

    public static bool EqualsArr<T>(this IList<T> lst, IList<T> o) where T : IEquatable<T>
    {
        // A null element in lst makes the null-conditional chain yield true, so it counts as a
        // mismatch even when o holds null at the same index.
        if (lst == null | o == null || lst.Count != o.Count) return false;
        for (int i = 0; i < lst.Count; i++)
        {
            var ix = lst[i];
            if (!ix?.Equals(o[i]) ?? true) return false;
        }
        return true;
    }

    /// <summary>
    /// Scans backwards for the last entry that is neither null nor empty and cuts after it. For
    /// example, {"a", "", "b", "", null} becomes {"a", "", "b"}, keeping interior blanks. The same
    /// array instance is returned when its last entry is already non-empty, and an all-blank input
    /// yields a new empty array.
    /// </summary>
    public static string[] TrimEndNullOrEmpty(this string[] arr)
    {
        for (int i = arr.Length - 1; i >= 0; i--)
        {
            if (!string.IsNullOrEmpty(arr[i]))
            {
                if(i != arr.Length - 1) Array.Resize(ref arr, i + 1);               
                return arr;
            }
        }
        arr = new string[0];
        return arr;
    }

    /// <summary>
    /// Returns a closure that ORs fun over arr[ix0..ix1). An ix1 at or below ix0 means "to the
    /// end", and any other ix1 is capped at Count. For example, ix0 = 2 and ix1 = 0 on 10 items
    /// gives the range 2..9. Ranges of one to four elements are unrolled and read arr when called.
    /// A longer partial range is copied into arr2 now, so later changes to arr are not seen, while
    /// a full range reads arr live.
    /// </summary>
    public static Func<bool> GetOR<T>(this IList<T> arr, Func<T, bool> fun, int ix0 = 0, int ix1 = 0)
    {
        ix1 = ix1 <= ix0 ? arr.Count : Math.Min(arr.Count, ix1);

        switch (ix1 - ix0)
        {
            case 1: return () => fun(arr[ix0]);
            case 2: return () => fun(arr[ix0])
                    || fun(arr[ix0 + 1]);
            case 3: return () => fun(arr[ix0]) || fun(arr[ix0 + 1]) || fun(arr[ix0 + 2]);
            case 4: return () => fun(arr[ix0]) || fun(arr[ix0 + 1]) || fun(arr[ix0 + 2]) || fun(arr[ix0 + 3]);
            default:
                int len = ix1 - ix0;
                // An empty range, such as ix0 at or beyond Count with the default ix1, throws here
                // when the closure is built.
                if (len <= 0) throw new ArgumentException(); 
                if (len == arr.Count) return () => arr.Any(x => fun(x));
                var arr2 = new T[len];
                for (int i = 0; i < arr2.Length; i++) arr2[i] = arr[ix0++];
                return () => arr2.Any(x => fun(x));
        }
    }

    /// <summary>
    /// Applies the same range rules as GetOR but combines with &amp;&amp; and All, stopping at the
    /// first false.
    /// </summary>
    public static Func<bool> GetAND<T>(this IList<T> arr, Func<T, bool> fun, int ix0 = 0, int ix1 = 0)
    {
        ix1 = ix1 <= ix0 ? arr.Count : Math.Min(arr.Count, ix1);

        switch (ix1 - ix0)
        {
            case 1: return () => fun(arr[ix0]);
            case 2: return () => fun(arr[ix0])
                    && fun(arr[ix0 + 1]);
            case 3: return () => fun(arr[ix0]) && fun(arr[ix0 + 1]) && fun(arr[ix0 + 2]);
            case 4: return () => fun(arr[ix0]) && fun(arr[ix0 + 1]) && fun(arr[ix0 + 2]) && fun(arr[ix0 + 3]);
            default:
                int len = ix1 - ix0;
                if (len <= 0) throw new ArgumentException();
                if (len == arr.Count) return () => arr.All(x => fun(x));
                var arr2 = new T[len];
                for (int i = 0; i < arr2.Length; i++) arr2[i] = arr[ix0++];
                return () => arr2.All(x => fun(x));
        }
    }

    public static bool TryUserObjectCustomAction(this object obj)
    {
        // Runs obj only when it is an Action, and returns whether it ran.
        if (obj is not Action x) return false;
        x();
        return true;
    }

    /// <summary>
    /// Assigns src to dst only when dst is still null, throwing with msg otherwise. Returns src so
    /// the call can be used inline.
    /// </summary>
    public static T CopyToBlank<T>(this T src, ref T dst, string msg) where T : class
    {
        if (dst != null) throw new Exception(msg + " already assigned!");
        dst = src;
        return src;
    }

    public static T? GetNpArrIx<T>(this IList<T> lst, int npIx = 0)
    {
        // A negative npIx counts from the end, so -1 gives the last element. With a null sender
        // and msg, Get returns default for an out-of-range index without logging.
        return lst.Get(npIx >= 0 ? npIx : lst.Count + npIx, null, null);
    }



    public static string ToCSVPrepend(this object? t0, char sep, params object?[] tt)
    {
        // Puts t0 before tt and joins them with sep, turning nulls into empty strings.
        return tt.Prepend(t0).ToCSV(sep);
    }

    

    public static string ToCSV<T>(this IEnumerable<T> tt, char sep)
        => tt.ToCSV(sep.ToString());

    public static string ToCSV<T>(this IEnumerable<T> tt, string sep = ",")
    => tt.Select(x => x?.ToString() ?? "").ToCSV(sep.ToString());

    public static string ToCSV(this IEnumerable<string> arr, char sep)
        => arr.ToCSV(sep.ToString());

    /// <summary>
    /// The first item seeds the builder, so sep only goes between items. An empty sequence gives
    /// "".
    /// </summary>
    public static string ToCSV(this IEnumerable<string> arr, string sep = ",")
    {
        StringBuilder? s0 = null;
        foreach (var i in arr)
        {
            if (s0 != null) { s0.Append(sep); s0.Append(i); }
            else s0 = new(i);
        }
        return s0?.ToString() ?? "";
    }




    public static int BinarySearchAM<T>(this IList<T> arr, T key, bool returnGE, int ix0 = 0, int ix1 = 0) where T : IComparable<T>
       => BinarySearchAM(arr, key, x => x, returnGE, ix0, ix1);


    /// <summary>
    /// A null list, or an ix at or past Count, yields def.
    /// </summary>
    public static T? GetOrDefault<T>(this IList<T> arr, int ix, T def = default) => (arr?.Count ?? 0) <= ix ? def : arr[ix];

    public static T? Get<T>(this IList<T> arr, string ixStr, object? sender, string msg)
    {
        // Non-numeric ixStr is logged as an invalid index format. A null list is reported with
        // length -1.
        if (int.TryParse(ixStr, out var ix)) return arr.Get(ix, sender, msg);
        AM.Error(sender?.ToString() + msg + string.Format(".Get[{0}], len {1}, invalid index format", ixStr, arr?.Count ?? -1));
        return default(T);

    }

    public static T? GetR<T>(this IReadOnlyList<T> arr, int ix, object? sender, string msg)
    {
        // The read-only counterpart always logs a miss, and a null list counts as length -1, so
        // every index fails.
        if (ix >= 0 & ix < (arr?.Count ?? -1)) return arr[ix];
        AM.Error(sender?.ToString() + msg + string.Format(".Get[{0}], len {1}", ix, arr?.Count ?? -1));
        return default(T);

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort DivRem(this ushort num, ushort div, out ushort rem)
    {
        rem = (ushort)(num % div);
        return (ushort)(num / div);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int DivRem(this int num, int div, out int rem)
    {
        rem = num % div;
        return num / div;
    }


    public static T? Get<T>(this IList<T> arr, int ix, object? sender, string? msg)
    {
        // c is -1 for a null list, so every index fails the range check.
        var c = arr?.Count ?? -1;
        if (ix >= 0 & ix < c) return arr[ix];
        // Logging happens only when sender or msg is given, which lets callers such as GetNpArrIx
        // probe silently.
        if (sender != null | msg != null)
            AM.Error(sender?.ToString() + msg + string.Format(".Get[{0}], len {1}", ix, c));
        return default(T);

    }


    /// <summary>
    /// Applies fun to the element only when ix is in range. Otherwise it logs and returns default.
    /// </summary>
    public static T? Get<T, Tarr>(this IList<Tarr> arr, int ix, Func<Tarr, T> fun, object? sender, string msg)
    {
        if (ix >= 0 & ix < (arr?.Count ?? -1)) return fun(arr[ix]);
        AM.Error(sender?.ToString() + msg + string.Format(".Get[{0}], len {1}", ix, arr?.Count ?? -1));
        return default(T);

    }

    /// <summary>
    /// An empty or null list gives a closure that always returns false. One or two elements are
    /// captured now and tested directly. Three or more make the closure run Any over lst at call
    /// time, so later changes to the list are seen.
    /// </summary>
    public static Func<bool> GetAnyFunc<T>(this IList<T>? lst, Func<T, bool> chk)
    {
        if ((lst?.Count ?? 0) == 0) return () => false;
        var l0 = lst![0];
        if (lst!.Count > 1)
        {
            var l1 = lst![1];
            if (lst!.Count > 2)
            {
                var l2 = lst![2];
                if (lst!.Count > 2) return () => lst!.Any(l => chk(l));
                return () => chk(l0) || chk(l1) || chk(l2);
            }
            return () => chk(l0) || chk(l1);
        }

        return () => chk(l0);
    }


    /// <summary>
    /// Follows the same shape as GetAnyFunc for actions. An empty list gives a no-op, one or two
    /// items are captured now, and three or more are enumerated at call time.
    /// </summary>
    public static Action<TArgs> GetDoAction<TItem,TArgs>(this IList<TItem> lst, Action<TItem, TArgs> act)
    {
        if ((lst?.Count ?? 0) == 0) return v => { };
        var l0 = lst[0];
        if (lst.Count > 1)
        {
            var l1 = lst[1];
            if (lst.Count > 2)
            {
                var l2 = lst[2];
                if (lst.Count > 2) return v => { foreach (var l in lst) act(l, v); }; 
                return v => { act(l0, v); act(l1, v); act(l2, v); };
            }
            return v => { act(l0, v); act(l1, v); };
        }

        return v => { act(l0, v); };
    }

    public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, Func<TKey, TValue> valueFactory)
    {
        // valueFactory runs only for a missing key, and its result is stored before being
        // returned.
        if (!d.TryGetValue(key, out var v)) d.Add(key, v = valueFactory(key));
        return v;

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TEST()
    {
    }
}

public class Observable<T> : Observable, IObservable<T>, IObservable where T : IEquatable<T>
{
    /// <summary>
    /// Called before the local update. An exception from it is logged, and the value is still
    /// applied locally.
    /// </summary>
    public Action<object, T>? RemoteSet;
    public Observable(string name = "", object? userObject = null) : base(name, userObject) { }

    public T Value { get; protected set; }
    public event Action<object, T, T>? Changed;

    /// <summary>
    /// Passes onlyIfChanged as false, so Changed fires even when the new value equals the current
    /// one.
    /// </summary>
    public virtual void SetValue(T value)
    {
        if (RemoteSet != null)
        {
            try { RemoteSet(this, value); }
            catch (Exception ex) { AM.Ex(ex, this + "RemoteSet " + value?.ToString()); }
        }
        OnChanged(value, false);
    }

    /// <summary>
    /// Old and new values are captured before Value is overwritten, so the callback given to
    /// AM.Invoke sees the pair from this call. Changed receives (sender, new, old). With
    /// onlyIfChanged set, an equal value per EqualityComparer&lt;T&gt;.Default skips the event, but
    /// Value is still assigned and the debug notice still written.
    /// </summary>
    public void OnChanged(T value, bool onlyIfChanged = false)
    {
        var change = new { ovalue = Value, nvalue = value };
        Value = value;
        AM.Invoke(change, o =>
        {
            _onChanged(o.ovalue?.ToString() + "->" + o.nvalue?.ToString());
            bool hasHandlers = Changed != null;
            bool fire = !onlyIfChanged || !EqualityComparer<T>.Default.Equals(o.nvalue, o.ovalue);
            if (hasHandlers & fire) Changed!(this, o.nvalue, o.ovalue);
        }, this + "(OnChanged)");
    }

    public override string ToString() => string.Format("{0}: {1}", Name, Value);
}

public class Observable : IObservable
{

    /// <summary>
    /// Maps a name to a single observable, or to a List&lt;IObservable&gt; once a second instance
    /// takes the same name.
    /// </summary>
    public static readonly Dictionary<string, object> Registry = new Dictionary<string, object>();
    static readonly AMSafeBase Registry_sync = new AMSafeBase("");

    public int Debug { get; set; }
    private string _name;
    public string? Name { get => _name;
        // Removes this instance from its old name's entry, then adds it under the new one, inside
        // Registry_sync.DoCatch. For example, two observables named "L" leave a list {first,
        // second} under "L". An old entry that does not contain this instance is reported with
        // AM.Warn. An entry of an unexpected type is warned about and left unchanged.
        set
        {
            if (value == _name) return;
            var name0 = _name;
            _name = value;
            Registry_sync.DoCatch(() =>
            {
                object? o;
                if (!string.IsNullOrEmpty(name0))
                {
                    if (Registry.TryGetValue(name0, out o))
                    {
                        if (o == this) Registry.Remove(name0);
                        else if (o is List<IObservable> l && l.IndexOf(this) is var ix && ix != -1)
                            l.RemoveAt(ix);
                        else o = null;
                    }
                    if (o is null) AM.Warn(this + ".SetName old name " + name0 + " not found");
                }
                if (Registry.TryGetValue(value, out o))
                {
                        if (o is List<IObservable> l) l.Add(this);
                        else if (o is IObservable c) Registry[value] = new List<IObservable> { c, this };
                        else AM.Warn(this + string.Format(".SetName unknown type {0} for {1}", o.GetType(), value));
                    }
                    else
                        Registry.Add(value, this);
                name0 = value;
            }, this + ".SetName " + value);
        }
    }
    public object? UserObject { get; set; }
    public Observable(string name = "", object? userObject = null)
    {
        this.Name = name;
        this.UserObject = userObject;
    }


    protected void _onChanged(string changeMsg)
    {
        // Writes the change text only when Debug is above zero.
        if(Debug > 0) AM.Notice(this + ".OnChanged:" + changeMsg);
    }
    public override string ToString() => Name!;


}


/// <summary>
/// Forwards indexed input and parameter setters to Dev. Nonzero ushort flags become true, and
/// analog values are widened to int. Every setter catches exceptions and reports them through
/// AM.Ex, so a Dev that is still null shows up as a logged exception.
/// </summary>
public class TriDeviceSP0
{
    internal TriDevice Dev;
    public string Prefix;

    string _id;
    public TriDeviceSP0() { }
    public SP_del Initialized { get; set; }
    public SPDA_del SetOP { get; set; }

    public SPDA2_del SetOD { get; set; }
    public SPDA2_del SetOA { get; set; }
    public SPS_del SetOS { get; set; }

    public void SetIP(ushort ix) { try { Dev.SetIP(Dev.IPs, ix);
    }catch (Exception ex) { AM.Ex(ex, this + string.Format( "SetIP({0})", ix)); } }
    public void SetID(ushort ix, ushort val)
    {
        try { Dev.SetI(Dev.IDs, ix, val != 0); }
        catch (Exception ex) { AM.Ex(ex, this + string.Format("SetID({0}, {1})", ix, val)); }
    }

    public void SetIA(ushort ix, ushort val)
    {
        try { Dev.SetI(Dev.IAs, ix, (int)val); }
        catch (Exception ex) { AM.Ex(ex, this + string.Format("SetIA({0}, {1})", ix, val)); }
    }

    public void SetIS(ushort ix, string val)
    {
        try { Dev.SetI(Dev.ISs, ix, val); }
        catch (Exception ex) { AM.Ex(ex, this + string.Format("SetIS({0}, {1})", ix, val)); }
    }

    public void SetPD(ushort ix, ushort val) { try { Dev.SetP(Dev.PDs, ix, val != 0); }
        catch (Exception ex) { AM.Ex(ex, this + string.Format("SetPD({0}, {1})", ix, val)); } }
    public void SetPA(ushort ix, ushort val) { try { Dev.SetP(Dev.PAs, ix, (int)val); }
        catch (Exception ex) { AM.Ex(ex, this + string.Format("SetPA({0}, {1})", ix, val)); } }
    public void SetPS(ushort ix, string val) { try { Dev.SetP(Dev.PSs, ix, val); }
        catch (Exception ex) { AM.Ex(ex, this + string.Format("SetPS({0}, {1})", ix, val)); } }
    public string Key => Prefix + ID;
    public string ID {
        get => _id;
        // Drops one trailing ']', so "Kp1]" becomes "Kp1". An empty string throws because
        // value[-1] is out of range.
        set => _id = value[value.Length - 1] == ']' ? value.Remove(value.Length - 1, 1) : value;
    }

    public void Init()
    {
        // Registration failures are reported through AM.Ex and not rethrown.
        try { TriDevice.Register(this);
        }catch (Exception ex) { AM.Ex(ex, this + "Init"); }
    }
    public void InitFinished() { try { Dev.InitFinished();
        }catch (Exception ex) { AM.Ex(ex, this + "InitFinished"); } }
    public override string ToString() => "SP[" + Key + "]";
}


/// <summary>
/// Abstract keypad whose Dev* properties supply default sizes. They are read from the base
/// constructor, so overrides must not depend on fields set by derived constructors.
/// </summary>
public abstract class TriKeypad : TriDevice, IKeypad
{
    public abstract bool DevOnOff { get; }
    public abstract bool DevHasFB { get; }
    public abstract int DevMaxButtons { get; }
    public abstract int DevMaxLoads { get; }
    public abstract int DevMaxInputs { get; }

    public TriKeypad(string iD, string? name = null, object? userObject = null
        , int buttons = -1, int loads = -1, int extraInputs = -1)
      : base(iD, name, userObject)
    {
        // -1 selects the device maximum. For example, SW8I_ with all defaults gets 0 buttons, 8
        // loads and 8 extra inputs.
        buttons = buttons == -1 ? DevMaxButtons : buttons;
        loads = loads == -1 ? DevMaxLoads : loads;
        extraInputs = extraInputs == -1 ? DevMaxInputs : extraInputs;
        Buttons = new Button[buttons];
        // Children are named name + "_Button1", "_Load1" and so on, counting from one. Each
        // registers in Observable.Registry, so keypads sharing a name end up grouped in list
        // entries.
        for (int i = 0; i < buttons; i++) Buttons[i] = new Button(name + "_Button" + (i + 1), this);
        Loads = new Observable<int>[loads];
        for (int i = 0; i < loads; i++) Loads[i] = new Observable<int>(name + "_Load" + (i + 1), this);
        ExtraInputs = new Observable<int>[extraInputs];
        for (int i = 0; i < extraInputs; i++) ExtraInputs[i] = new Observable<int>(name + "_In" + (i + 1), this);
    }

    /// <summary>
    /// Passes the new level to every load, input and button press, and to button feedback only when
    /// HasFB.
    /// </summary>
    public override int Debug
    {
        get => base.Debug;
        set
        {
            base.Debug = value;
            Loads.SetDebug(value);
            ExtraInputs.SetDebug(value);
            Buttons.Select(x => x.Press).SetDebug(value);
            if (HasFB) Buttons.Select(x => x.FB).SetDebug(value);
        }
    }
    public IList<IObservable<int>> Loads { get; private set; }

    public IList<IButton> Buttons { get; private set; }

    public IList<IObservable<int>> ExtraInputs { get; private set; }
    public bool HasFB => DevHasFB;

    public static void GenSP(Action<string, string> addPgm, List<string> declarationsPgm, bool DevHasFB, bool DevOnOff, int DevMaxButtons, int DevMaxLoads, int DevMaxInputs)
    {


    }
}
/// <summary>
/// Concrete 8-input switch profile with no buttons or feedback, on/off operation, and eight loads
/// and eight extra inputs.
/// </summary>
public abstract class SW8I_ : TriKeypad
{
    public static readonly SW8I_ Zero;
    public override string Prefix => "SW8I";

    public override bool DevHasFB => false;
    public override bool DevOnOff => true;
    public override int DevMaxButtons => 0;
    public override int DevMaxLoads => 8;
    public override int DevMaxInputs => 8;

    public SW8I_(string iD, object userObject = null) : base(iD, userObject: userObject) { }
}
