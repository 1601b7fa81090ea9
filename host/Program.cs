// SimplHost: the start. dotnet run --project host [-- script-file]
// Reads commands from the file, then from standard input, one a line, and prints each result, output change and
// event as a line (see README for the commands).
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace SimplHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var output = new object();
            var host = new Host(line => { lock (output) Console.WriteLine(line); });
            if (args.Length > 0)
                foreach (var line in File.ReadLines(args[0]))
                {
                    if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) host.Print("> " + line.Trim());
                    if (!host.Execute(line)) return 0;
                }
            string input;
            while ((input = Console.ReadLine()) != null)
                if (!host.Execute(input)) return 0;
            return 0;
        }
    }
}
