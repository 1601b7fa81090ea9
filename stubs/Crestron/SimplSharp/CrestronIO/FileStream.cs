// Stand-in for Crestron.SimplSharp.CrestronIO.FileStream: a file on this machine (System.IO.FileStream).
namespace Crestron.SimplSharp.CrestronIO
{
    public class FileStream : Stream
    {
        public FileStream(string path, FileMode mode, FileAccess access)
            : base(new System.IO.FileStream(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access)) { }

        /// <summary>Creates the file's directory when it will be written; the path stays as given.</summary>
        public static void CreateDirAndCheckFile(ref string path, System.IO.FileMode mode)
        {
            if (mode == System.IO.FileMode.Open) return;
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
        }
    }
}
