// Stand-in for the processor's internal Crestron.Infrastructure.Logger: entries go to the error log stand-in.
using System;
using Crestron.SimplSharp;

namespace Crestron.Infrastructure
{
    public static class Logger
    {
        public static void Error(string message) { ErrorLog.Error(message); }
        public static void Warn(string message) { ErrorLog.Warn(message); }
        public static void Notice(string message) { ErrorLog.Notice(message); }
        public static void Info(string message) { ErrorLog.Info(message); }
        public static void Exception(string message, Exception ex) { ErrorLog.Exception(message, ex); }
    }
}
