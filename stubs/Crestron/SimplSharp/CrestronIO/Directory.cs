// Stand-in for Crestron.SimplSharp.CrestronIO.Directory, handed on to System.IO.Directory. The program's root
// directory is CRESTRON_APP_ROOT, else the current directory.
using System;

namespace Crestron.SimplSharp.CrestronIO
{
    public static class Directory
    {
        public static bool Exists(string path) { return System.IO.Directory.Exists(path); }
        public static void Create(string path) { System.IO.Directory.CreateDirectory(path); }
        public static string GetApplicationRootDirectory()
        {
            var root = Environment.GetEnvironmentVariable("CRESTRON_APP_ROOT");
            return string.IsNullOrEmpty(root) ? System.IO.Directory.GetCurrentDirectory() : root;
        }
    }
}
