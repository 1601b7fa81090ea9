// Stand-in for Crestron.SimplSharp.CrestronIO.FileStream, handed on to System.IO.FileStream.
namespace Crestron.SimplSharp.CrestronIO
{
    public class FileStream : System.IO.FileStream
    {
        public FileStream(string path, System.IO.FileMode mode, System.IO.FileAccess access) : base(path, mode, access) { }
    }
}
