// Test helper: a compiled SIMPL+ module started as the runtime starts it (as the host does); its signals are reached
// by name ("NAME" or "NAME[i]") and its output changes are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Crestron.Logos.SplusObjects;

namespace Tests
{
    public class SplusModule
    {
        public readonly SplusObject M;
        readonly List<(SplusSignal signal, string value)> _changes = new List<(SplusSignal, string)>();

        public SplusModule(Type type, params (string Name, object Value)[] parameters)
            : this((SplusObject)Activator.CreateInstance(type, "m1", "1", CrestronStringEncoding.eEncodingASCII), parameters) { }

        public SplusModule(SplusObject m, params (string Name, object Value)[] parameters)
        {
            M = m;
            m.OutputChanged += (s, v) => { lock (_changes) _changes.Add((s, v.ToString())); };
            m.LogosSplusInitialize();
            m.LogosSimplSharpInitialize();
            foreach (var (name, value) in parameters)
            {
                if (Sig(name) is StringParameter s) s.SetValue((string)value);
                else ((UShortParameter)Sig(name)).SetValue(Convert.ToUInt16(value));
            }
            var main = new Thread(() => m.FunctionMain(null)) { IsBackground = true };
            main.Start();
            m.SignalInitializationComplete();
            main.Join(15000);
        }

        public object Sig(string name)
        {
            int i = 0, b = name.IndexOf('[');
            if (b > 0) { i = int.Parse(name.Substring(b + 1, name.Length - b - 2)); name = name.Substring(0, b); }
            var f = M.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(M);
            return i == 0 ? f : f.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(f, new object[] { i });
        }

        public void Set(string name, object v)
        {
            switch (Sig(name))
            {
                case DigitalInput d: d.SetValue(Convert.ToUInt16(v)); break;
                case AnalogInput a: a.SetValue(Convert.ToUInt16(v)); break;
                case StringInput s: s.SetValue((string)v); break;
            }
        }

        /// <summary>A digital input is pressed and released.</summary>
        public void Press(string name) { Set(name, 1); Set(name, 0); }
        /// <summary>A digital input is pressed and held.</summary>
        public void Hold(string name) { Set(name, 1); }

        public string Out(string name)
        {
            switch (Sig(name))
            {
                case DigitalOutput d: return d.Value.ToString();
                case AnalogOutput a: return a.Value.ToString();
                default: return Sig(name).ToString();
            }
        }

        public int Int(string name) { return int.Parse(Out(name)); }

        /// <summary>The number of output changes so far.</summary>
        public int Changes { get { lock (_changes) return _changes.Count; } }

        /// <summary>Waits until the condition holds (replies and feedback come on other threads).</summary>
        public static bool Until(Func<bool> condition, int timeoutMs = 8000)
        {
            for (var end = DateTime.UtcNow.AddMilliseconds(timeoutMs); DateTime.UtcNow < end; Thread.Sleep(20)) if (condition()) return true;
            return condition();
        }

        /// <summary>Whether the output took the value (after change number 'from'), waiting up to the timeout.</summary>
        public bool WaitFor(string name, object value, int from = 0, int timeoutMs = 8000)
        {
            var signal = (SplusSignal)Sig(name);
            return Until(() => { lock (_changes) return _changes.Skip(from).Any(c => c.signal == signal && c.value == value.ToString()); }, timeoutMs);
        }
    }
}
