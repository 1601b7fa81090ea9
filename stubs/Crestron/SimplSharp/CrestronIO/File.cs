// Stand-in for Crestron.SimplSharp.CrestronIO.File, handed on to System.IO.File.
namespace Crestron.SimplSharp.CrestronIO
{
    public static class File
    {
        public static bool Exists(string path) { return System.IO.File.Exists(path); }
    }
}
