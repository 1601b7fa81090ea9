using System;
using System.Reflection;
using System.Threading;
using Crestron.Logos.SplusObjects;

namespace Tests
{
    /// <summary>Starts a compiled SIMPL+ module as the runtime does and reaches its signals by name ("NAME" or "NAME[i]").</summary>
    public class SplusModule
    {
        public readonly SplusObject M;

        public SplusModule(Type type, params (string Name, object Value)[] parameters)
        {
            M = (SplusObject)Activator.CreateInstance(type, "m1", "1", CrestronStringEncoding.eEncodingASCII);
            M.LogosSplusInitialize();
            M.LogosSimplSharpInitialize();
            foreach (var (name, value) in parameters)
            {
                if (Sig(name) is StringParameter s) s.SetValue((string)value);
                else ((UShortParameter)Sig(name)).SetValue(Convert.ToUInt16(value));
            }
            var main = new Thread(() => M.FunctionMain(null));
            main.Start();
            M.SignalInitializationComplete();
            main.Join(10000);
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

        public void Pulse(string name) { Set(name, 1); Set(name, 0); }

        public string Out(string name)
        {
            switch (Sig(name))
            {
                case DigitalOutput d: return d.Value.ToString();
                case AnalogOutput a: return a.Value.ToString();
                default: return Sig(name).ToString();
            }
        }
    }
}
