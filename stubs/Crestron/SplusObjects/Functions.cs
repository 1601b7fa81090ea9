// Stand-in for the SIMPL+ runtime's function library (Crestron.Logos.SplusLibrary.Functions): the members the
// compiled SIMPL+ modules call.
using System;
using System.Threading;
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(int v) { return v != 0; }
        public static int BoolToInt(bool b) { return b ? 1 : 0; }
        public static int ToInteger(int v) { return v; }
        public static string ItoA(int v) { return v.ToString(); }
        public static int Length(CrestronString s) { return s == null ? 0 : s.ToString().Length; }
        public static void ProcessLogic() { Thread.Yield(); }

        /// <summary>1-based position of the changed signal in its InOutArray.</summary>
        public static ushort GetLastModifiedArrayIndex(SignalEventArgs args)
        {
            return (ushort)(args.Signal.Index - args.Signal.BaseIndex + 1);
        }

        /// <summary>1-based position of needle in hay, 0 when absent.</summary>
        public static int Find(string needle, CrestronString hay)
        {
            return hay == null ? 0 : hay.ToString().IndexOf(needle, StringComparison.Ordinal) + 1;
        }

        /// <summary>Cuts the first n characters out of src and returns them.</summary>
        public static string Remove(int n, CrestronString src) { return src.Take(n); }

        /// <summary>Takes the text up to and including delim out of src; "" when delim is absent.</summary>
        public static string Gather(string delim, CrestronString src, int timeoutHundredths)
        {
            int pos = src.ToString().IndexOf(delim, StringComparison.Ordinal);
            return pos < 0 ? "" : src.Take(pos + delim.Length);
        }
    }
}
