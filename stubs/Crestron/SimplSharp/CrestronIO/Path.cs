// Stand-in for Crestron.SimplSharp.CrestronIO.Path, handed on to System.IO.Path.
namespace Crestron.SimplSharp.CrestronIO
{
    public static class Path
    {
        public static readonly char DirectorySeparatorChar = System.IO.Path.DirectorySeparatorChar;
        public static string Combine(string path1, string path2) { return System.IO.Path.Combine(path1, path2); }
    }
}
