/*
 * Writes messages at five levels to the Crestron console, the Crestron error log, or both,
 * depending on flags fixed at construction. Every method formats with string.Format first, so msg
 * is a format string. Any text that may contain braces must be passed in args, or formatting
 * throws FormatException. Debug output goes only to the console.
 */
using Crestron.SimplSharp;
using System;

namespace DalraNo
{
    internal class Log {

        private bool _console;
        private bool _file;
        private bool _dateTime;

        public Log(bool file, bool console, bool dateTime) {
            CrestronConsole.PrintLine("LOG: log_to_file: {0}, log_to_console: {1}", file, console);

            _console = console;
            _file = file;
            _dateTime = dateTime;
        }

        /// <summary>
        /// Prints three console lines (message, exception message, stack trace) and passes the
        /// exception object itself to ErrorLog.Exception.
        /// </summary>
        public void Exception(Exception ex, string msg, params object[] args) {
            var message = string.Format(msg, args);

            if (_console) {
                CrestronConsole.PrintLine("{0} [EXCEPTION] # {1}", getTimestamp(), message);
                CrestronConsole.PrintLine("{0} [EXCEPTION] # {1}", getTimestamp(), ex.Message);
                CrestronConsole.PrintLine("{0} [EXCEPTION] # {1}", getTimestamp(), ex.StackTrace);
            }

            if (_file)
                ErrorLog.Exception(message, ex);
        }

        public void Error(string msg, params object[] args) {
            var message = string.Format(msg, args);

            if (_console)
                CrestronConsole.PrintLine("{0} [ERROR] # {1}", getTimestamp(), message);

            if (_file)
                ErrorLog.Error(message);
        }

        public void Warn(string msg, params object[] args)
        {
            var message = string.Format(msg, args);

            if (_console)
                CrestronConsole.PrintLine("{0} [WARNING] # {1}", getTimestamp(), message);

            if (_file)
                ErrorLog.Warn(message);
        }

        public void Notice(string msg, params object[] args) {
            var message = string.Format(msg, args);

            if (_console)
                CrestronConsole.PrintLine("{0} [NOTICE] # {1}", getTimestamp(), message);

            if (_file)
                ErrorLog.Notice(message);
        }

        /// <summary>
        /// Has no file branch, so debug detail never reaches the error log, whatever the file flag.
        /// </summary>
        public void Debug(string msg, params object[] args) {
            var message = string.Format(msg, args);

            if (_console)
                CrestronConsole.PrintLine("{0} [DEBUG] # {1}", getTimestamp(), message);
        }

        /// <summary>
        /// Prefixes console lines with the time. When dateTime is set, a two-digit year, month and
        /// day come first; PELSABEX_N_Command_Device always passes false.
        /// </summary>
        private string getTimestamp() {
            var format = _dateTime ? "yy-MM-dd HH:mm:ss" : "HH:mm:ss";
            return DateTime.Now.ToString(format);
        }
    }
}
