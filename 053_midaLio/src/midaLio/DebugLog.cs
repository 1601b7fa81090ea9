/*
 * Formats a class name, method name and message into one prefixed line. The line goes either to a
 * caller-supplied callback or to the Crestron error log at notice, warning or error level.
 */
using System;
using Crestron.SimplSharp;

namespace midaLio
{
    internal static class DebugLog
    {
        /// <summary>
        /// Always writes, with the Debug prefix, to the callback given; a null callback throws when
        /// invoked.
        /// </summary>
        public static void DebugToCallback(Action<string> callback, string className, string methodName, string format, params object[] args)
        {
            // string.Format throws FormatException when the format names more placeholders than
            // args supplies. For example, "{0} of {1}" with 3 and 5 gives "3 of 5".
            string message = string.Format(format, args);
            callback(string.Format("Zenvatix Debug::::{0} - {1}: {2}", className, methodName, message));
        }
        public static void DebugIfEnabled(bool enabled, string className, string methodName, string format, params object[] args)
        {
            // When disabled, the format is never applied, so a bad format string goes unnoticed
            // here.
            if (enabled)
            {
                string message = string.Format(format, args);
                ErrorLog.Notice(string.Format("Zenvatix Debug::::{0} - {1}: {2}", className, methodName, message));
            }
        }

        public static void LogError(string className, string methodName, string format, params object[] args)
        {
            string message = string.Format(format, args);
            ErrorLog.Error(string.Format("Zenvatix::::{0} - {1}: {2}", className, methodName, message));
        }
        public static void LogWarning(string className, string methodName, string format, params object[] args)
        {
            string message = string.Format(format, args);
            ErrorLog.Warn(string.Format("Zenvatix::::{0} - {1}: {2}", className, methodName, message));
        }
        public static void LogNotice(string className, string methodName, string format, params object[] args)
        {
            string message = string.Format(format, args);
            ErrorLog.Notice(string.Format("Zenvatix::::{0} - {1}: {2}", className, methodName, message));
        }
    }
}
