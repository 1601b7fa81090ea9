// Stand-in for Crestron.SimplSharp.InitialParametersClass: what the processor tells a program about where it runs.
using System;

namespace Crestron.SimplSharp
{
    public static class InitialParametersClass
    {
        /// <summary>True: this stand-in always runs on .NET (not the processor's own runtime).</summary>
        public static bool IsRunningOnMonoOrDotNet() { return true; }
        /// <summary>Set by SIMPL+ modules to their SocketInfo's resolver.</summary>
        public static Func<string, string> ResolveHostName;
    }
}
