// Stand-in for Crestron.SimplSharp.CrestronIO.StreamWriter, handed on to System.IO.StreamWriter.
using System.Text;

namespace Crestron.SimplSharp.CrestronIO
{
    public class StreamWriter : TextWriter
    {
        public StreamWriter(System.IO.Stream stream) : base(new System.IO.StreamWriter(stream)) { }
        public StreamWriter(string path, bool append) : base(new System.IO.StreamWriter(path, append)) { }
        public StreamWriter(string path, bool append, Encoding encoding) : base(new System.IO.StreamWriter(path, append, encoding)) { }
    }
}
