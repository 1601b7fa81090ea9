/*
 * Sig2 models one signal of digital (D), analog (A) or string (S) type that holds an integer Val
 * and a string ValS, and it notifies listeners when it is set. The type, the locality, a process
 * index and a debug flag are packed into one flags byte. SetVal stores the value, runs the
 * SetValBind delegate and raises SetValChanged, then raises SigChanged; the caller can skip either
 * step. Assigning UserObject ties debug output to that object and registers the signal in a
 * device's signal table under ID, so ID must be set first; the constructor ensures this by
 * assigning UserObject last.
 */
using System;
using System.Collections.Generic;
using static TalraTix.AM;

namespace TalraTix
{
  public class Sig2 : ISig2
  {
    public  static IDebug2      DebugEngine;
    /// <summary>
    /// Layout of _flags: bit 7 is debug, bit 6 is local, bits 4-5 hold the signal type and bits 0-3
    /// the process index, and each property below masks only its own bits.
    /// </summary>
    private const  byte         FLAG_DEBUG     = 0b1000_0000;
    private const  byte         FLAG_ISLOCAL   = 0b0100_0000;
    private const  int          BIT_SIGTYPE    = 4;
    private const  int          MASK_SIGTYPE   = 0b0011_0000;
    private const  int          MASK_PROCIX    = 0b0000_1111;
    public  const  string       FB_suffix      = "_fb";
    private        byte         _flags;
    private        Func<bool>   _debugMaster;
    private        object       _userObject;
    private        bool         _isDimmable;
    private readonly Func<string> _getValS;

    public          bool            Debug
    {
      // The | binds before ??, so the own flag is ORed with the master's value as a bool?; with no
      // master, false | null gives null and the engine's Debug (or false) decides, while a set own
      // flag always gives true.
      get => (_flags & FLAG_DEBUG) != 0 | _debugMaster?.Invoke() ?? (DebugEngine?.Debug ?? false);
      set {
        _flags =(byte)(value ? _flags | FLAG_DEBUG : _flags & ~FLAG_DEBUG);
      }
    }
    public SigType_e SigType
    {
      get => (SigType_e)((_flags & MASK_SIGTYPE) >> BIT_SIGTYPE);
      // The type is shifted into bits 4-5 and masked, e.g. value 2 becomes 0x20, leaving the other
      // bits untouched; values above 3 lose their high bits.
      set { _flags = (byte)((_flags &~MASK_SIGTYPE ) | ((int)value << BIT_SIGTYPE) & MASK_SIGTYPE); }
    }
    public bool IsLocal
    {
      get => (_flags & FLAG_ISLOCAL ) != 0;
      set { _flags = (byte)(value ? _flags | FLAG_ISLOCAL : _flags & ~FLAG_ISLOCAL); }
    }
    public int ProcIX
    {
      get => _flags&MASK_PROCIX;
      // Only the low four bits are kept, so setting ProcIX to 17 reads back as 1.
      set { _flags = (byte)(_flags & ~MASK_PROCIX |(value &MASK_PROCIX) ); }
      
    }
    public uint   Num     { get; set; }
    public string Name    { get; set; }
    public int Val { get; set; }

    public string ValS
    {
      get;set;
    }

    public event EventHandler SigChanged;
    public void OnSigChanged()
    {
      Task(()=>SigChanged?.Invoke(this, EventArgs.Empty), this + nameof(OnSigChanged));
    }
    public object   UserObject
    {
      get => _userObject; 
      set{
        _userObject = value;
        if(UserObject is IDebug2 db)
          _debugMaster = () => db.Debug;
        else
          _debugMaster =null;
        if (UserObject is IDevice2 dev)
        {
          dev.Signals.TryAddWithErrorMessage(ID, this, "UserObject.Signals");
        }
      }
    }
    public bool     IsDimmable{
      // & is evaluated after ==, so the stored setting counts only while the type is analog.
      get => _isDimmable & SigType == SigType_e.A;
      set{
        _isDimmable  = value;
        _DoCmds = null;
      }
    }
    public bool IsInput { get; protected set; }

    public string ID      { get; set; }
    public int IX { get; protected set; }
    public Action<ISig2> SetValBind { get; set; }
    public Action<ISig2> GetValBind { get; set; }

    protected IDictionary<string, Action<int>>  _DoCmds;
    public virtual IDictionary<string, Action<int>> DoCmds
    {
      // Built once on first read and cached until IsDimmable is set again; a dimmable signal that
      // implements IDim2 uses its own command set, otherwise the GetDoCmds extension supplies it.
      get => _DoCmds??= (IsDimmable 
          ? (this as IDim2)?.GetDoCmds() ??this.GetDoCmds()
          : this.GetDoCmds());
      set => _DoCmds = value;
    }

    public Sig2(object userObject, SigType_e sigType, bool isInput, string id,
      int ix = 0, uint num = default, string name = default, IProcIX proc = default)
      : this(sigType, isInput, id, ix, num, name, userObject, proc) {}

    public DateTime LastChanged { get; set; } = DateTime.MinValue;
    public AMSafeBase Sync { get; set; } = new AMSafeBase("");
    public Sig2(
        SigType_e sigType,
        bool      isInput,
        string    id     = nameof(Sig2),
        int       ix     = 0,
        uint      num    = default,
        string    name   = default,
        object    userObject   = default,
        IProcIX      proc     = default
      ){
      proc      =proc   ?? PROC_ZERO.LOCAL;
      SigType   = sigType;
      IsInput   = isInput;
      IsDimmable = sigType == SigType_e.A;
      ProcIX    = proc.ProcIX;
      IsLocal   = proc.IsLocal;
      switch (sigType)
      {
        case SigType_e.D:
          _getValS = () => Val.ToString();
          break;
        case SigType_e.A:
          _getValS =() => $"{Val}, 0x{Val.ToString("X")}, {Bit_.GetPercent((ushort) Val)}%";
          break;
        case SigType_e.S:
          _getValS = () => ValS;
          break;
      }
      ID = id;
      IX = ix;
      // A zero num means numbering from ix, e.g. ix 0 gives Num 1 and ix -1 gives 0.
      Num = num == 0 ? (uint)(ix+1): num;
      Name = name ?? $"Sig{SigType}[{Num}]";
      // Only local signals get a bind here: inputs get a no-op, outputs get the default one.
      if (IsLocal)
      {
        if (isInput)
          this.SetValBindNOP();
        else
          this.SetValBindDefault();
      }
      UserObject = userObject;
    }
    public event EventHandler SetValChanged;
    /// <summary>
    /// Fallbacks for unconnected signals: the numeric getter warns only for non-string types and
    /// the string getter only for string types, and they return 0 or an empty string.
    /// </summary>
    public static  readonly Func<ISig2Base, int>                 z_getVal  = 
        p => {
          if (p.SigType != SigType_e.S) Warn(p + "Signal not connected");
          return 0;
        };
    public static readonly Func<ISig2Base, string>              z_getValS = 
        p => {
          if (p.SigType == SigType_e.S) Warn(p + "Signal not connected");
          return "";
        };
    public static readonly Action<ISig2Base, int, string> z_setVal  = (p, v, s) => 
        Warn(p + $"Signal not connected Set(v:{v}, s:{s})");
    public static readonly Action<ISig2> NOP = s => { };
    public static readonly Action<ISig2> DEFAULT_BIND = sig => {
      sig.WarnNotConnected();
    };
    public virtual void SetVal(int val, string valS = null, bool callSetValBind = true, bool callOnSigChanged = true)
    {
      try
      {
        Val = val;
        ValS = valS;
        LastChanged = DateTime.Now;
        if (Debug)
          Notice(this + $"SetVal({_getValS()}, callSetValBind {callSetValBind}, callOnSigChanged {callOnSigChanged})");
        if (callSetValBind)
        {
          if (SetValBind != null)
          {
            // Bind failures are logged here so that SetValChanged and SigChanged still fire.
            try {SetValBind(this); }
            catch (Exception e) { Ex(e, this + nameof(SetVal) + ".SetValBind"); }
          }
          OnSetValChanged();
        }
        if (callOnSigChanged)
          OnSigChanged();
      }
      catch (Exception e)
      {
        Ex(e, this + nameof(SetVal));
      }
    }

    public void OnSetValChanged()
    {
      Task(() => SetValChanged?.Invoke(this, EventArgs.Empty), this + nameof(OnSetValChanged));
    }
    /// <summary>
    /// Placeholder digital input with an empty ID; ix -1 makes its Num 0.
    /// </summary>
    public static readonly Sig2   Zero = new Sig2(SigType_e.D, true, "", -1);    
    public static readonly ISig2[]   ZeroBus = new ISig2[]{};
    public override string ToString() { return $"{GetType().Name}[{ID}]"; }
  }
}
