// Stand-in for Crestron.SimplSharp.InitialParametersClass: what the processor tells a program about where it runs
// (a 4-series-like Linux processor running this program as application 1). The host may set the values.
using System;

namespace Crestron.SimplSharp
{
    public static class InitialParametersClass
    {
        public static uint ApplicationNumber { get; set; } = 1;
        public static string FirmwareVersion { get; set; } = "2.8000.0";
        public static string ProgramIDTag { get; set; } = "SimplHost";
        public static uint NumberOfExternalEthernetInterfaces { get; set; } = 0;
        public static bool IsShowExtraDevEnabled { get; set; } = false;

        public static bool IsPlatformLinuxCS() { return true; }
        public static bool IsPlatformWindowsCe() { return false; }
        /// <summary>True: this stand-in always runs on .NET (not the processor's own runtime).</summary>
        public static bool IsRunningOnMonoOrDotNet() { return true; }
        /// <summary>Set by SIMPL+ modules to their SocketInfo's resolver.</summary>
        public static Func<string, string> ResolveHostName;
    }
}
