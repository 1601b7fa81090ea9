// Stand-in for the SIMPL+ runtime of the control processor (Crestron.Logos.SplusObjects): the base class of the
// compiled SIMPL+ modules, their signals, parameters, waits and NVRAM types. Host-side members (SetValue,
// OutputChanged, SignalInitializationComplete) let host/ and the tests play the SIMPL program.
using System;
using System.Collections.Generic;
using System.Threading;
using Amib.Threading.Internal;
using Crestron.SimplSharp;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII = 1 }

    public delegate void WaitFunctionDelegate(object stateInfo);

    public class SplusExecutionContext { public int SourceCodeLine; }

    public class SignalEventArgs : EventArgs
    {
        public SignalEventArgs(SplusSignal signal) { Signal = signal; }
        public SplusSignal Signal { get; private set; }
    }

    public class InputChangeHandlerWrapper
    {
        public InputChangeHandlerWrapper(SmartThreadSPLUSGLobalEventHandler handler, bool b) { Handler = handler; }
        public SmartThreadSPLUSGLobalEventHandler Handler { get; private set; }
    }

    public class HandlerList : List<InputChangeHandlerWrapper>
    {
        internal void Fire(SplusSignal signal)
        {
            var args = new SignalEventArgs(signal);
            foreach (var h in ToArray())
            {
                try { h.Handler(args); }
                catch (Exception e) { signal.Owner.ObjectCatchHandler(e); }
            }
        }
    }

    public abstract class SplusSignal
    {
        protected SplusSignal(uint index, uint baseIndex, SplusObject owner) { Index = index; BaseIndex = baseIndex; Owner = owner; }
        public uint Index { get; private set; }
        public uint BaseIndex { get; private set; }
        public SplusObject Owner { get; private set; }
        protected void Changed(object value) { Owner.RaiseOutputChanged(this, value); }
    }

    public class DigitalInput : SplusSignal
    {
        public DigitalInput(uint index, SplusObject owner) : this(index, index, owner) { }
        public DigitalInput(uint index, uint baseIndex, SplusObject owner) : base(index, baseIndex, owner) { }
        public readonly HandlerList OnDigitalPush = new HandlerList(), OnDigitalRelease = new HandlerList();
        public ushort Value { get; private set; }
        /// <summary>Host side: 0->1 fires push, 1->0 fires release.</summary>
        public void SetValue(ushort v)
        {
            v = (ushort)(v != 0 ? 1 : 0);
            if (v == Value) return;
            Value = v;
            (v == 1 ? OnDigitalPush : OnDigitalRelease).Fire(this);
        }
    }

    public class DigitalOutput : SplusSignal
    {
        int _value;
        public DigitalOutput(uint index, SplusObject owner) : base(index, index, owner) { }
        public int Value { get { return _value; } set { _value = value != 0 ? 1 : 0; Changed(_value); } }
    }

    public class AnalogInput : SplusSignal
    {
        public AnalogInput(uint index, SplusObject owner) : this(index, index, owner) { }
        public AnalogInput(uint index, uint baseIndex, SplusObject owner) : base(index, baseIndex, owner) { }
        public readonly HandlerList OnAnalogChange = new HandlerList();
        public ushort UshortValue { get; private set; }
        /// <summary>Signed view of the 16-bit value.</summary>
        public int IntValue { get { return unchecked((short)UshortValue); } }
        public short ShortValue { get { return unchecked((short)UshortValue); } }
        public void SetValue(ushort v) { UshortValue = v; OnAnalogChange.Fire(this); }
    }

    public class AnalogOutput : SplusSignal
    {
        ushort _value;
        public AnalogOutput(uint index, SplusObject owner) : base(index, index, owner) { }
        public int Value { get { return _value; } set { _value = unchecked((ushort)value); Changed(_value); } }
    }

    public class CrestronString
    {
        protected string _text = "";
        public CrestronString(CrestronStringEncoding encoding, int maxLen, SplusObject owner) { MaxLength = maxLen; }
        public CrestronString(string text) { MaxLength = int.MaxValue; _text = text ?? ""; }
        public int MaxLength { get; private set; }
        public virtual void UpdateValue(string s)
        {
            lock (this) { s = s ?? ""; _text = s.Length > MaxLength ? s.Substring(0, MaxLength) : s; }
        }
        public void UpdateValue(CrestronString s) { UpdateValue(s == null ? "" : s.ToString()); }
        public override string ToString() { lock (this) return _text; }
        /// <summary>Cuts the first n characters and returns them (Functions.Remove/Gather).</summary>
        internal string Take(int n) { lock (this) { n = Math.Min(n, _text.Length); var s = _text.Substring(0, n); _text = _text.Substring(n); return s; } }
        public static implicit operator CrestronString(string s) { return new CrestronString(s); }
        public static bool operator ==(CrestronString a, CrestronString b) { return (object)a == null || (object)b == null ? (object)a == (object)b : a.ToString() == b.ToString(); }
        public static bool operator !=(CrestronString a, CrestronString b) { return !(a == b); }
        public static bool operator ==(CrestronString a, string b) { return a?.ToString() == b; }
        public static bool operator !=(CrestronString a, string b) { return !(a == b); }
        public static bool operator ==(string a, CrestronString b) { return b == a; }
        public static bool operator !=(string a, CrestronString b) { return !(b == a); }
        public override bool Equals(object o) { return o is CrestronString || o is string ? ToString() == o.ToString() : false; }
        public override int GetHashCode() { return ToString().GetHashCode(); }
    }

    public class StringInput : CrestronString
    {
        public StringInput(uint index, int maxLen, SplusObject owner) : this(index, index, maxLen, owner) { }
        public StringInput(uint index, uint baseIndex, int maxLen, SplusObject owner) : base(CrestronStringEncoding.eEncodingASCII, maxLen, owner)
        { Signal = new InputSignal(index, baseIndex, owner); }
        /// <summary>The signal that handlers see in their SignalEventArgs.</summary>
        public SplusSignal Signal { get; private set; }
        public readonly HandlerList OnSerialChange = new HandlerList();
        /// <summary>Host side: a string input takes the new text, a buffer input appends it.</summary>
        public virtual void SetValue(string s) { UpdateValue(s); OnSerialChange.Fire(Signal); }

        class InputSignal : SplusSignal
        {
            public InputSignal(uint index, uint baseIndex, SplusObject owner) : base(index, baseIndex, owner) { }
        }
    }

    public class BufferInput : StringInput
    {
        public BufferInput(uint index, int maxLen, SplusObject owner) : base(index, maxLen, owner) { }
        public override void SetValue(string s) { lock (this) UpdateValue(ToString() + s); OnSerialChange.Fire(Signal); }
    }

    public class StringOutput : SplusSignal
    {
        string _value = "";
        public StringOutput(uint index, SplusObject owner) : base(index, index, owner) { }
        public void UpdateValue(string s) { _value = s ?? ""; Changed(_value); }
        public void UpdateValue(CrestronString s) { UpdateValue(s == null ? "" : s.ToString()); }
        public override string ToString() { return _value; }
    }

    public class StringParameter : CrestronString
    {
        public StringParameter(uint index, SplusObject owner) : this(index, index, owner) { }
        public StringParameter(uint index, uint baseIndex, SplusObject owner) : base(CrestronStringEncoding.eEncodingASCII, 255, owner) { }
        public void SetValue(string s) { UpdateValue(s); }
    }

    public class UShortParameter
    {
        public UShortParameter(uint index, SplusObject owner) { }
        public ushort Value { get; private set; }
        public void SetValue(ushort v) { Value = v; }
        public override string ToString() { return Value.ToString(); }
    }

    public class InOutArray<T>
    {
        readonly T[] _items;
        public InOutArray(uint size, SplusObject owner) { _items = new T[size]; }
        public int Count { get { return _items.Length; } }
        public T this[uint i] { get { return _items[i - 1]; } set { _items[i - 1] = value; } }
        public T this[int i] { get { return _items[i - 1]; } }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int index, bool isStruct, bool isNvram) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner) { }
        public void PopulateCustomAttributeList(bool b) { }
    }

    public class Wait
    {
        internal Timer Timer;
        public void RemoveFromList() { Timer?.Dispose(); }
    }

    public class WaitFunction
    {
        public WaitFunction(WaitFunctionDelegate d) { Function = d; }
        public WaitFunctionDelegate Function { get; private set; }
    }

    public class SimplPlusException : Exception
    {
        public SimplPlusException(Exception inner, SplusObject owner) : base(inner?.Message, inner) { }
    }

    public class SocketInfo
    {
        public SocketInfo(int i, SplusObject owner) { }
        public string ResolveHostName(string name)
        {
            try { return System.Net.Dns.GetHostAddresses(name)[0].ToString(); } catch { return name; }
        }
    }

    public abstract class SplusObject
    {
        readonly ManualResetEvent _initialized = new ManualResetEvent(false);
        readonly List<Wait> _waits = new List<Wait>();

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        { this.InstanceName = InstanceName; }

        public string InstanceName { get; private set; }

        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        protected Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        protected Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        protected Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected Dictionary<uint, object> m_ParameterList = new Dictionary<uint, object>();

        public SplusStructureBase NVRAM { get; set; }

        public virtual void LogosSplusInitialize() { }
        public virtual void LogosSimplSharpInitialize() { }
        public virtual object FunctionMain(object __obj__) { return __obj__; }

        /// <summary>Host side: an output changed (signal, new value).</summary>
        public event Action<SplusSignal, object> OutputChanged;
        /// <summary>Host side: messages from Trace, GenerateUserNotice and uncaught exceptions.</summary>
        public event Action<string> Message;
        internal void RaiseOutputChanged(SplusSignal s, object v) { OutputChanged?.Invoke(s, v); }
        /// <summary>Host side: the program has started; WaitForInitializationComplete returns.</summary>
        public void SignalInitializationComplete() { _initialized.Set(); }

        protected void WaitForInitializationComplete() { _initialized.WaitOne(); }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusThreadStartCode(Wait wait) { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode() { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }
        protected internal void ObjectCatchHandler(Exception e) { Message?.Invoke(InstanceName + ": " + e.GetType().Name + ": " + e.Message); }
        protected void ObjectFinallyHandler() { }
        protected void ObjectFinallyHandler(SignalEventArgs args) { }

        protected void Trace(string fmt, params object[] a) { Message?.Invoke(Format(fmt, a)); }
        protected void GenerateUserNotice(string fmt, params object[] a) { Message?.Invoke(Format(fmt, a)); }
        protected void MakeString(CrestronString dest, string fmt, params object[] a) { dest.UpdateValue(Format(fmt, a)); }

        static string Format(string fmt, object[] a)
        {
            if (a == null || a.Length == 0) return fmt;
            var texts = Array.ConvertAll(a, x => x is SplusSignal || x is CrestronString ? x.ToString() : x);
            return string.Format(fmt, texts);
        }

        /// <summary>
        /// The wait's name is not used here, so a wait can only be stopped through CancelAllWait;
        /// in SIMPL+ a named wait can also be cancelled, paused or retimed by its name.
        /// </summary>
        protected void CreateWait(string name, int hundredths, WaitFunction f)
        {
            var w = new Wait();
            lock (_waits) _waits.Add(w);
            w.Timer = new Timer(_ =>
            {
                lock (_waits) _waits.Remove(w);
                try { f.Function(w); } catch (Exception e) { ObjectCatchHandler(e); }
            }, null, hundredths * 10, Timeout.Infinite);
        }

        protected void CancelAllWait()
        {
            lock (_waits) { foreach (var w in _waits) w.RemoveFromList(); _waits.Clear(); }
        }
    }
}
