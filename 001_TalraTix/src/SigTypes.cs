/*
 * FieldBase wraps a getter and setter pair for an owner object, with typed subclasses for bool,
 * ushort and string; ToString names the type and owner for log messages.
 */
using System;
using static TalraTix.AM;

namespace TalraTix
{
  public class BoolField : FieldBase<bool>
  {
    public BoolField(object owner, Func<bool> get, Action<bool> set = null) : base(owner, get, set)
    {
    }

    public BoolField(object owner) : base(owner)
    {
    }
  }
  public class UShortField : FieldBase<ushort>
  {
    public UShortField(object owner, Func<ushort> get, Action<ushort> set = null) : base(owner, get, set)
    {
    }

    public UShortField(object owner) : base(owner)
    {
    }
  }
  public class StringField : FieldBase<string>
  {
    public StringField(object owner, Func<string> get, Action<string> set = null) : base(owner, get, set)
    {
    }

    public StringField(object owner) : base(owner)
    {
    }
  }
  public class FieldBase<T>
  {
    public readonly object Owner;
    public readonly Func<T> Get;
    public readonly Action<T> Set;
    /// <summary>
    /// Without delegates, Get warns and returns default(T) and Set warns with the value, so an
    /// unwired field is reported instead of failing.
    /// </summary>
    public FieldBase(object owner)
    {
      Owner = owner;
      Get = () => { Warn(this + "Get not connected!"); return default; };
      Set = v => Warn(this + "Set not connected! " + v);
    }
    public FieldBase(object owner, Func<T> get, Action<T> set)
    {
      // Set may be null here when the subclass constructors are called without a setter.
      Get = get; Set = set; Owner = owner;
    }
    public override string ToString()
    {
      return GetType().Name + $"[{Owner}]";
    }
  }
}
