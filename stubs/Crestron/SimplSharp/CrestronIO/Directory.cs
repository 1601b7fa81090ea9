// Stand-in for Crestron.SimplSharp.CrestronIO.Directory, handed on to System.IO. The program's folders are this
// machine's: the setting CRESTRON_APP_DIR (application) or CRESTRON_APP_ROOT (root), else the current directory
// (no trailing separator, as callers add one).
using System;

namespace Crestron.SimplSharp.CrestronIO
{
    public static class Directory
    {
        public static bool Exists(string path) { return System.IO.Directory.Exists(path); }
        public static void Create(string path) { System.IO.Directory.CreateDirectory(path); }
        public static void CreateDirectory(string path) { System.IO.Directory.CreateDirectory(path); }
        public static string GetApplicationDirectory() { return Folder("CRESTRON_APP_DIR"); }
        public static string GetApplicationRootDirectory() { return Folder(Environment.GetEnvironmentVariable("CRESTRON_APP_ROOT") != null ? "CRESTRON_APP_ROOT" : "CRESTRON_APP_DIR"); }

        static string Folder(string setting)
        {
            var dir = Environment.GetEnvironmentVariable(setting);
            return (string.IsNullOrEmpty(dir) ? System.IO.Directory.GetCurrentDirectory() : dir).TrimEnd('/', '\\');
        }
    }
}
