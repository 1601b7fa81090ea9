// Stand-in for Crestron.SimplSharp.InitialParametersClass: the processor's start parameters and platform flags
// (a 4-series-like Linux processor running this program as application CRESTRON_APP_NUMBER, else 1).
using System;

namespace Crestron.SimplSharp
{
    public static class InitialParametersClass
    {
        public static uint ApplicationNumber { get; } = uint.TryParse(Environment.GetEnvironmentVariable("CRESTRON_APP_NUMBER"), out var n) ? n : 1;
        public static string FirmwareVersion { get; } = "2.8000.0";
        public static string ProgramIDTag { get; } = "SimplHost";
        public static uint NumberOfExternalEthernetInterfaces { get; } = 0;
        public static uint NumberOfEthernetInterfaces { get; } = 1;
        public static bool IsShowExtraDevEnabled { get; } = false;

        public static bool IsPlatformLinuxCS() { return true; }
        public static bool IsPlatformWindowsCe() { return false; }
        public static bool IsRunningOnMonoOrDotNet() { return true; }
        /// <summary>Set by SIMPL+ modules to their SocketInfo's resolver.</summary>
        public static Func<string, string> ResolveHostName;

        /// <summary>FirmwareVersion as a Version (null when it does not parse).</summary>
        public static Version m_FirmwareVersionAsVersion { get { Version v; return Version.TryParse(FirmwareVersion, out v) ? v : null; } }
    }
}
