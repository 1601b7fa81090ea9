/*
 * These classes pair a main signal with a feedback signal of the same type, exposed as FB. In each
 * FBI class the main signal is an output (Sig2D, Sig2A, Sig2S) and FB is an input, while each FB
 * class reverses this, with an input as the main signal and an output as FB. The feedback shares
 * ix, num, name, user object and process with the main signal. Its ID is either given explicitly
 * or formed by adding FB_suffix to the main ID. Constructors taking a SigIO register the main
 * signal with it when one is passed.
 */
namespace TalraTix;


/// <summary>
/// Digital output whose FB is a digital input; the constructors without an id_fb parameter chain to
/// the one that forms the feedback ID from FB_suffix.
/// </summary>
public class Sig2DFBI : Sig2D, ISig2FBI
{
  public ISig2 FB { get; private set; }
  public Sig2DFBI(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}
  public Sig2DFBI(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  /// <summary>
  /// A null io is allowed; the signal is then created but not registered.
  /// </summary>
  public Sig2DFBI(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.TryAdd(this, true);}
  public Sig2DFBI(string id,string id_fb, SigIO io) : this(id, id_fb, 0,0, null, null, null){ io?.TryAdd(this, true);}
  public Sig2DFBI(string id, string id_fb, int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default
      ):base(id, ix,num,name, userObject, proc)
  {
    // FB receives the same userObject, so a device user object registers FB as well, under id_fb.
    FB = new Sig2DI(id_fb, ix, num, name, userObject: userObject, proc: proc );
  }
  public Sig2DFBI(string id= nameof(Sig2DFB), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(id, ix,num,name, userObject, proc)
  {
    // E.g. the id "Lamp" gives the feedback ID "Lamp_fb".
    FB = new Sig2DI(id+FB_suffix, ix, num, name, userObject: userObject, proc: proc );
  }
} 
  /// <summary>
  /// Analog counterpart of Sig2DFBI: an analog output with an analog input as FB, and both are
  /// dimmable by default because the Sig2 constructor sets this for every analog signal.
  /// </summary>
  public class Sig2AFBI : Sig2A, ISig2FBI
{
  public ISig2 FB { get; private set; }
  public Sig2AFBI(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}
  public Sig2AFBI(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2AFBI(string id= nameof(Sig2AFB), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(id, ix,num,name, userObject, proc)
  {
    FB = new Sig2AI(id+FB_suffix, ix, num, name, userObject: userObject, proc: proc );
  }
  public Sig2AFBI(string id, SigIO io) : this(id, 0, 0, null, null, null) { io?.TryAdd(this, true); }
  public Sig2AFBI(string id, string id_fb, SigIO io) : this(id, id_fb, 0, 0, null, null, null) { io?.TryAdd(this, true); }
  public Sig2AFBI(string id, string id_fb, int ix = 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default
      ) : base(id, ix, num, name, userObject, proc)
  {
    FB = new Sig2AI(id_fb, ix, num, name, userObject: userObject, proc: proc);
  }
}
/// <summary>
/// String output with a string input as FB.
/// </summary>
public class Sig2SFBI : Sig2S, ISig2FBI
{
  public ISig2 FB { get; private set; }
  public Sig2SFBI(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}
  public Sig2SFBI(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2SFBI(string id= nameof(Sig2SFB), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(id, ix,num,name, userObject, proc)
  {
    FB = new Sig2SI(id+FB_suffix, ix, num, name, userObject: userObject, proc: proc );
  }
  public Sig2SFBI(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.TryAdd(this, true);}
  public Sig2SFBI(string id,string id_fb, SigIO io) : this(id, id_fb, 0,0, null, null, null){ io?.TryAdd(this, true);}
  public Sig2SFBI(string id, string id_fb, int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default
      ):base(id, ix,num,name, userObject, proc)
  {
    FB = new Sig2SI(id_fb, ix, num, name, userObject: userObject, proc: proc );
  }
}
/// <summary>
/// Digital input whose FB is a digital output, the reverse of Sig2DFBI; this class has no
/// constructor that takes an explicit feedback ID.
/// </summary>
public class Sig2DFB : Sig2DI, ISig2FB
{

  public ISig2 FB { get; private set; }
  /// <summary>
  /// Convenience overload: ix is 0, and num and name are left to Sig2's defaults.
  /// </summary>
  public Sig2DFB(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}
  public Sig2DFB(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2DFB(string id= nameof(Sig2DFB), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(id, ix,num,name, userObject, proc)
  {
    FB = new Sig2D(id+FB_suffix, ix, num, name, userObject: userObject, proc: proc );
  }
  public Sig2DFB(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.TryAdd(this, true);}
}
  /// <summary>
  /// Analog input with an analog output as FB.
  /// </summary>
  public class Sig2AFB : Sig2AI, ISig2FB
{

  public ISig2 FB { get; private set; }
  public Sig2AFB(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}
  public Sig2AFB(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2AFB(string id= nameof(Sig2AFB), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(id, ix,num,name, userObject, proc)
  {
    FB = new Sig2A(id+FB_suffix, ix, num, name, userObject: userObject, proc: proc );
  }
  public Sig2AFB(string id, SigIO io) : this(id, 0, 0, null, null, null) { io?.TryAdd(this, true); }
}
/// <summary>
/// String input with a string output as FB; as in the other FB classes, the SigIO constructor
/// passes null for userObject and proc, so both signals fall back to the local process.
/// </summary>
public class Sig2SFB : Sig2SI, ISig2FB
{

  public ISig2 FB { get; private set; }
  public Sig2SFB(object userObject, string id, IProcIX proc):this(id, 0,0, null, userObject, proc){}
  public Sig2SFB(object userObject, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default):this(id,ix,num,name,userObject, proc)
  {}
  public Sig2SFB(string id= nameof(Sig2SFB), int ix= 0, uint num = default, string name = default, object userObject = default,
      IProcIX proc = default):base(id, ix,num,name, userObject, proc)
  {
    FB = new Sig2S(id+FB_suffix, ix, num, name, userObject: userObject, proc: proc );
  }
  public Sig2SFB(string id, SigIO io) : this(id, 0,0, null, null, null){ io?.TryAdd(this, true);}
}
/// <summary>
/// Feedback pair with type and direction chosen at runtime; the feedback copies the type and takes
/// the opposite direction of the main signal.
/// </summary>
public class Sig2FB : Sig2, ISig2FB
{
  public ISig2 FB { get; private set; }    
  public Sig2FB(object userObject, SigType_e sigType, bool isInput, string id, int ix = 0, uint num = default, string name = default, IProcIX proc = default) : base(userObject, sigType, isInput, id, ix, num, name, proc)
  {
    // Built through the base Sig2 constructor, so with a device userObject both the main signal
    // and FB are registered, under id and id plus FB_suffix.
    FB = new Sig2(userObject, sigType, !isInput, id+FB_suffix, ix, num, name, proc);
  }
}
