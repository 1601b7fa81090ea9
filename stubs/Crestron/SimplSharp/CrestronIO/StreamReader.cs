// Stand-in for Crestron.SimplSharp.CrestronIO.StreamReader, handed on to System.IO.StreamReader.
using System.Text;

namespace Crestron.SimplSharp.CrestronIO
{
    public class StreamReader : System.IO.StreamReader
    {
        public StreamReader(System.IO.Stream stream) : base(stream) { }
        public StreamReader(string path) : base(path) { }
        public StreamReader(string path, Encoding encoding) : base(path, encoding) { }
    }
}
