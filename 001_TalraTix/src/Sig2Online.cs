/*
 * Sig2Online is a digital input named "{id}.Online" that raises FirstOnline once, the first time a
 * SigChanged finds its value nonzero.
 */
using System;
using static TalraTix.AM;

namespace TalraTix;

public class Sig2Online : Sig2DI
{
  public         bool         IsFirstOnline { get; private set; } = true;
  public event   EventHandler FirstOnline;
  public void OnFirstOnline()
  {
    Task(()=>{
      if (Val != 0 & IsFirstOnline)
      {
        IsFirstOnline = false;
        FirstOnline?.Invoke(this, EventArgs.Empty);
      }
    }, this+nameof(OnFirstOnline));
    
  }
  public Sig2Online(IDevice2 dev):this(dev.ID, dev)
  {
  }

  public Sig2Online(string id, object userObject) : base($"{id}.Online", userObject:userObject)
  {
    SigChanged += (s, e) =>
      {
        if (Val != 0 && IsFirstOnline)
          OnFirstOnline();
      };
  }
  /// <summary>
  /// Subscribes the callback and, if the signal is already nonzero, calls it at once so that late
  /// subscribers are not missed.
  /// </summary>
  public void SubscribeCallFirstOnline(Action<object, EventArgs> callback)
  {
    FirstOnline += callback.Invoke;
    if (Val != 0)
      callback.Invoke(this, EventArgs.Empty);
  }
}
