// Stand-in for Crestron.SimplSharp.CrestronIO.FileStream, handed on to System.IO.FileStream.
namespace Crestron.SimplSharp.CrestronIO
{
    public class FileStream : Stream
    {
        public FileStream(string path, FileMode mode) : base(new System.IO.FileStream(path, (System.IO.FileMode)mode)) { }
        public FileStream(string path, FileMode mode, FileAccess access)
            : base(new System.IO.FileStream(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access)) { }
    }
}
