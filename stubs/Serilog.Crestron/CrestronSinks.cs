// Stand-in for the Serilog.Crestron sink library (not served by any registry): two Serilog sinks that write
// formatted log events to the processor's console (CrestronConsole.PrintLine) and to its error log
// (ErrorLog.Error/Warn/Notice by level). The formatting and pipeline are Serilog's own.
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Serilog.Crestron.Sinks
{
    /// <summary>Writes each event, formatted by the output template, as a console line.</summary>
    public class CrestronConsoleSink : ILogEventSink
    {
        readonly MessageTemplateTextFormatter _formatter;
        public CrestronConsoleSink(string outputTemplate) { _formatter = new MessageTemplateTextFormatter(outputTemplate); }

        public void Emit(LogEvent logEvent)
        {
            var w = new StringWriter();
            _formatter.Format(logEvent, w);
            global::Crestron.SimplSharp.CrestronConsole.PrintLine(w.ToString().TrimEnd('\r', '\n'));
        }
    }

    /// <summary>Writes each event to the error log: Error and Fatal as errors, Warning as warnings, the rest as notices.</summary>
    public class CrestronErrorLogSink : ILogEventSink
    {
        readonly MessageTemplateTextFormatter _formatter;
        public CrestronErrorLogSink(string outputTemplate) { _formatter = new MessageTemplateTextFormatter(outputTemplate); }

        public void Emit(LogEvent logEvent)
        {
            var w = new StringWriter();
            _formatter.Format(logEvent, w);
            var text = w.ToString().TrimEnd('\r', '\n');
            if (logEvent.Level >= LogEventLevel.Error) global::Crestron.SimplSharp.ErrorLog.Error(text);
            else if (logEvent.Level == LogEventLevel.Warning) global::Crestron.SimplSharp.ErrorLog.Warn(text);
            else global::Crestron.SimplSharp.ErrorLog.Notice(text);
        }
    }
}

namespace Serilog.Crestron
{
    /// <summary>The default output template of both sinks.</summary>
    public static class CrestronSinkDefaults
    {
        public const string OutputTemplate = "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}";
    }
}

// Imported by the drivers' files, nothing in them is named.
namespace Serilog.Crestron.Sinks.CrestronConsole.Themes { internal static class NamespaceMarker { } }

namespace Serilog
{
    /// <summary>WriteTo.CrestronConsole(...) and WriteTo.CrestronErrorLog(...).</summary>
    public static class CrestronLoggerConfigurationExtensions
    {
        public static LoggerConfiguration CrestronConsole(this LoggerSinkConfiguration sinkConfiguration,
            LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose,
            string outputTemplate = Serilog.Crestron.CrestronSinkDefaults.OutputTemplate)
        {
            return sinkConfiguration.Sink(new Serilog.Crestron.Sinks.CrestronConsoleSink(outputTemplate), restrictedToMinimumLevel);
        }

        public static LoggerConfiguration CrestronErrorLog(this LoggerSinkConfiguration sinkConfiguration,
            LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose,
            string outputTemplate = Serilog.Crestron.CrestronSinkDefaults.OutputTemplate)
        {
            return sinkConfiguration.Sink(new Serilog.Crestron.Sinks.CrestronErrorLogSink(outputTemplate), restrictedToMinimumLevel);
        }
    }
}
