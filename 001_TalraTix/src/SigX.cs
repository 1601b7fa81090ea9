/*
 * These are the concrete signal types with a fixed type and direction: the D, A and S classes are
 * outputs, the DI, AI and SI classes are inputs, and Sig2RemoteCmd sends keyed commands over a
 * string signal. Each class offers the same set of constructor shapes, which chain to one that
 * calls the Sig2 base. The SigIO overloads add inputs to io.O and outputs to io.I when io is
 * given.
 */
using System;
using static TalraTix.AM;

namespace TalraTix;

public class Sig2DI : Sig2, ISig2I {

  public Sig2DI(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}

  public Sig2DI(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2DI(string id=nameof(Sig2DI), int ix = 0, uint num = default, string name = default , object userObject = default,   IProcIX proc = default 
  ):base(SigType_e.D, true, id, ix,num, name, userObject, proc){
    // Clears any bind the base constructor installed, so SetVal on an input skips the bind step
    // but still raises SetValChanged when callSetValBind is true.
    SetValBind = null;
  }

  public Sig2DI(string id, SigIO io) : this(id, 0,0, null, null, null)
  {
    io?.O.TryAdd(this);
  }
}

public class Sig2AI : Sig2, ISig2I {

  /// <summary>
  /// Unlike the digital variant, this shape lets ix be passed through.
  /// </summary>
  public Sig2AI(object userObject, string id, IProcIX proc, int ix = 0):this(id, ix,0, null, userObject, proc){}

  public Sig2AI(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2AI(string id=nameof(Sig2AI), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(SigType_e.A, true, id, ix,num, name, userObject, proc){
    SetValBind = null;
  }
  public Sig2AI(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.O.TryAdd(this);}
} 
public class Sig2SI : Sig2, ISig2I {

  public Sig2SI(object userObject, string id, IProcIX proc, int ix = 0):this(id, ix,0, null, userObject, proc){}

  public Sig2SI(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2SI(string id= nameof(Sig2SI), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(SigType_e.S, true, id, ix,num, name, userObject, proc){
    SetValBind = null;
  }
  public Sig2SI(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.O.TryAdd(this);}
}
public class Sig2D : Sig2 {

  public Sig2D(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}

  public Sig2D(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2D(string id=nameof(Sig2D), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(SigType_e.D, false, id, ix,num, name, userObject, proc){}
  public Sig2D(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.I.TryAdd(this);}
}
public class Sig2A : Sig2 {

  public Sig2A(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}

  public Sig2A(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2A(string id=nameof(Sig2A), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(SigType_e.A, false, id, ix,num, name, userObject, proc){}
  public Sig2A(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.I.TryAdd(this);}
}
public class Sig2RemoteCmd : Sig2RemoteCmd<string>
{

  /// <summary>
  /// String commands pass their value through unchanged.
  /// </summary>
  public Sig2RemoteCmd(string id, IProcIX  proc, Action<string, string> cb) : base(id, proc, cb, v=>v)
  {
  }
}
  public class Sig2RemoteCmd<T> : Sig2S
{
    #region Constructors

    /// <summary>
    /// proc is read directly here, so it must not be null; only on the local process does the
    /// signal get a bind that turns incoming values into callbacks.
    /// </summary>
    public Sig2RemoteCmd(string id, IProcIX proc, Action<string, T> cb, Func<string, T> fun)
      : base(null, id, proc)
    {
      if (proc.IsLocal)
      {
        SetValBind = s =>
        {
          // The bind acts only when GetLast returns "1"; the remaining text in cmd is split by
          // GetFirst at '.' into key and raw value, which fun converts before cb runs.
          if (s.ValS.GetLast(' ', out var cmd) != "1") return;
          var key = cmd.GetFirst('.', out var val);
          
          cb(key, fun(val));
        };
      }
    }

    #endregion

    public void SendCmd(string cmd, T val)
    {
      // Runs through Sync with cmd and val captured in an anonymous object; e.g. SendCmd("vol",
      // "5") writes "vol.5 1", calls Sleep(100), then writes "vol.5 0", leaving Val at 0.
      Sync.Invoke(new { cmd, val }, o =>
        {
          var s = $"{o.cmd}.{o.val}";
          SetVal(0, s+" 1");
          Sleep(100);
          SetVal(0, s + " 0");
        },
        this+nameof(SendCmd)+" "+cmd);
    }
}

  public class Sig2S : Sig2
{
  public Sig2S(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}

  public Sig2S(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2S(string id=nameof(Sig2S), int ix= 0, uint num = default, string name = default , object userObject = default,   IProcIX proc = default 
  ):base(SigType_e.S, false, id, ix,num, name, userObject, proc){}
  public Sig2S(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.I.TryAdd(this);}
}
