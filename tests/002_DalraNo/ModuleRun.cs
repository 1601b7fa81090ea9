// Test helper: starts a SIMPL+ module through the runtime stand-in as the host does, and drives its signals by name.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Crestron.Logos.SplusObjects;

namespace Tests
{
    internal sealed class ModuleRun
    {
        public readonly SplusObject M;
        public int Changes;

        public ModuleRun(SplusObject m, params (string Name, string Value)[] parameters)
        {
            M = m;
            m.OutputChanged += (s, v) => Interlocked.Increment(ref Changes);
            m.LogosSplusInitialize();
            m.LogosSimplSharpInitialize();
            foreach (var p in parameters) ((StringParameter)Field(p.Name)).SetValue(p.Value);
            var main = new Thread(() => m.FunctionMain(null)) { IsBackground = true };
            main.Start();
            m.SignalInitializationComplete();
            main.Join(15000);
        }

        object Field(string name) => M.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(M);
        T Sig<T>(string name, int i) => i == 0 ? (T)Field(name) : ((InOutArray<T>)Field(name))[i];

        public void Push(string name, int i = 0) { var d = Sig<DigitalInput>(name, i); d.SetValue(1); d.SetValue(0); }
        public void Set(string name, ushort v, int i = 0) => Sig<AnalogInput>(name, i).SetValue(v);
        public void Set(string name, string v, int i = 0) => Sig<StringInput>(name, i).SetValue(v);
        public int D(string name, int i = 0) => Sig<DigitalOutput>(name, i).Value;
        public int A(string name, int i = 0) => Sig<AnalogOutput>(name, i).Value;
        public string S(string name, int i = 0) => Sig<StringOutput>(name, i).ToString();

        /// <summary>Waits until the condition holds (replies and feedback come on other threads).</summary>
        public static bool Until(Func<bool> cond, int ms = 5000)
        {
            var sw = Stopwatch.StartNew();
            while (!cond()) { if (sw.ElapsedMilliseconds > ms) return false; Thread.Sleep(20); }
            return true;
        }
    }
}
