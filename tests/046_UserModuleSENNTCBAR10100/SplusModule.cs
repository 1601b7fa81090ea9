using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Crestron.Logos.SplusObjects;
using Xunit;

namespace Tests.Sennheiser
{
    /// <summary>The bar and ceiling stand-ins listen on 127.0.0.1:443, the port the code names: one test at a time.</summary>
    [CollectionDefinition("port 443")]
    public class Port443 { }

    /// <summary>A SIMPL+ module started as the runtime starts it; inputs set and outputs watched by signal name.</summary>
    public class SplusModule
    {
        public readonly SplusObject M;
        readonly List<(SplusSignal signal, string value)> _changes = new List<(SplusSignal, string)>();

        public SplusModule(SplusObject m, params (string name, string value)[] parameters)
        {
            M = m;
            m.OutputChanged += (s, v) => { lock (_changes) _changes.Add((s, v.ToString())); };
            m.LogosSplusInitialize();
            m.LogosSimplSharpInitialize();
            foreach (var p in parameters) ((StringParameter)Field(p.name)).SetValue(p.value);
            var main = new Thread(() => m.FunctionMain(null)) { IsBackground = true };
            main.Start();
            m.SignalInitializationComplete();
            main.Join(10000);
        }

        /// <summary>A signal by name, "NAME" or "NAME[i]".</summary>
        public object Field(string name)
        {
            int i = name.IndexOf('[');
            var v = M.GetType().GetField(i < 0 ? name : name.Substring(0, i), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(M);
            return i < 0 ? v : v.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(v, new object[] { int.Parse(name.Substring(i + 1).TrimEnd(']')) });
        }

        /// <summary>A digital input is pressed and released.</summary>
        public void Press(string name) { var d = (DigitalInput)Field(name); d.SetValue(1); d.SetValue(0); }
        /// <summary>A digital input is pressed and held.</summary>
        public void Hold(string name) { ((DigitalInput)Field(name)).SetValue(1); }
        public void Set(string name, ushort value) { ((AnalogInput)Field(name)).SetValue(value); }
        public void Set(string name, string value) { ((StringInput)Field(name)).SetValue(value); }

        public int Mark { get { lock (_changes) return _changes.Count; } }

        public static bool Until(Func<bool> condition, int timeoutMs = 8000)
        {
            for (var end = DateTime.Now.AddMilliseconds(timeoutMs); DateTime.Now < end; Thread.Sleep(20)) if (condition()) return true;
            return false;
        }

        /// <summary>Whether the output took the value (after change number 'from'), waiting up to the timeout.</summary>
        public bool WaitFor(string name, object value, int from = 0, int timeoutMs = 8000)
        {
            var signal = (SplusSignal)Field(name);
            for (var end = DateTime.Now.AddMilliseconds(timeoutMs); DateTime.Now < end; Thread.Sleep(20))
                lock (_changes) if (_changes.Skip(from).Any(c => c.signal == signal && c.value == value.ToString())) return true;
            return false;
        }
    }
}
