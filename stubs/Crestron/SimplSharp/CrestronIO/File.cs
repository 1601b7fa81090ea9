// Stand-in for Crestron.SimplSharp.CrestronIO.File, handed on to System.IO.File.
namespace Crestron.SimplSharp.CrestronIO
{
    public static class File
    {
        public static FileStream OpenRead(string path) { return new FileStream(path, FileMode.Open, FileAccess.Read); }
        public static FileStream OpenWrite(string path) { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write); }
        public static FileStream Create(string path) { return new FileStream(path, FileMode.Create, FileAccess.Write); }
        public static bool Exists(string path) { return System.IO.File.Exists(path); }
        public static void Delete(string path) { System.IO.File.Delete(path); }
        public static void Move(string source, string destination) { System.IO.File.Move(source, destination); }
    }
}
