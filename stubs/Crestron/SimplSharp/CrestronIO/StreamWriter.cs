// Stand-in for Crestron.SimplSharp.CrestronIO.StreamWriter, handed on to System.IO.StreamWriter.
namespace Crestron.SimplSharp.CrestronIO
{
    public class StreamWriter : System.IO.StreamWriter
    {
        public StreamWriter(string path, bool append) : base(path, append) { }
    }
}
