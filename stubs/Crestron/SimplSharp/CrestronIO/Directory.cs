// Stand-in for Crestron.SimplSharp.CrestronIO.Directory, handed on to System.IO. The program's folders are this
// machine's: the setting CRESTRON_APP_DIR, else the current directory (no trailing separator, as callers add one).
using System;

namespace Crestron.SimplSharp.CrestronIO
{
    public static class Directory
    {
        public static string GetApplicationDirectory()
        {
            var dir = Environment.GetEnvironmentVariable("CRESTRON_APP_DIR");
            return (string.IsNullOrEmpty(dir) ? System.IO.Directory.GetCurrentDirectory() : dir).TrimEnd('/', '\\');
        }
        public static string GetApplicationRootDirectory() { return GetApplicationDirectory(); }
    }
}
