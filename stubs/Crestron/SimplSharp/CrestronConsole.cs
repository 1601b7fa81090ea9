// Stand-in for the processor's console (Crestron.SimplSharp.CrestronConsole): printing goes to the host's standard
// output; commands that the program registers are kept here and run by the host (host/ reads them from its input).
using System;
using System.Collections.Generic;

namespace Crestron.SimplSharp
{
    public delegate void SimplSharpProConsoleCmdFunction(string cmdParameters);

    public enum ConsoleAccessLevelEnum { AccessAdministrator = 0, AccessOperator = 1, AccessProgrammer = 2 }

    public static class CrestronConsole
    {
        static readonly Dictionary<string, SimplSharpProConsoleCmdFunction> Commands =
            new Dictionary<string, SimplSharpProConsoleCmdFunction>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Host side: where printed text goes (the host's console by default).</summary>
        public static Action<string> Output = s => Console.WriteLine(s);

        public static void PrintLine(string message, params object[] args) { Output(args == null || args.Length == 0 ? message : string.Format(message, args)); }

        public static bool AddNewConsoleCommand(SimplSharpProConsoleCmdFunction userFunction, string userCmdName, string userCmdHelp, ConsoleAccessLevelEnum accessLevel)
        {
            lock (Commands) { if (Commands.ContainsKey(userCmdName)) return false; Commands[userCmdName] = userFunction; }
            return true;
        }

        /// <summary>A processor console command: `showhw` answers this machine's processor type; others run the
        /// registered commands.</summary>
        public static bool SendControlSystemCommand(string command, ref string response)
        {
            if (command.Trim().Equals("showhw", StringComparison.OrdinalIgnoreCase))
            {
                response = "Processor Type: " + System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture;
                return true;
            }
            return RunCommand(command, out response);
        }

        /// <summary>Host side: runs a registered command; false when no such command is registered.</summary>
        public static bool RunCommand(string line, out string response)
        {
            response = null;
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            SimplSharpProConsoleCmdFunction f;
            lock (Commands) if (!Commands.TryGetValue(parts[0], out f)) return false;
            f(parts.Length > 1 ? parts[1] : "");
            response = "";
            return true;
        }
    }
}
