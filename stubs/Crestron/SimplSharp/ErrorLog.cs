// Stand-in for the processor's error log (Crestron.SimplSharp.ErrorLog): entries go to the host's standard error.
using System;

namespace Crestron.SimplSharp
{
    public static class ErrorLog
    {
        /// <summary>Host side: where entries go.</summary>
        public static Action<string> Output = s => Console.Error.WriteLine(s);

        static void Write(string level, string message, object[] args)
        {
            Output(level + ": " + (args == null || args.Length == 0 ? message : string.Format(message, args)));
        }

        public static void Error(string message, params object[] args) { Write("Error", message, args); }
        public static void Warn(string message, params object[] args) { Write("Warning", message, args); }
        public static void Notice(string message, params object[] args) { Write("Notice", message, args); }
        public static void Info(string message, params object[] args) { Write("Info", message, args); }
        public static void Exception(string message, Exception ex) { Write("Error", message + ": " + ex, null); }
    }
}
