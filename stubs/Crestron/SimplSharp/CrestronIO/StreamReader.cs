// Stand-in for Crestron.SimplSharp.CrestronIO.StreamReader, handed on to System.IO.StreamReader.
namespace Crestron.SimplSharp.CrestronIO
{
    public class StreamReader : System.IO.StreamReader
    {
        public StreamReader(string path) : base(path) { }
    }
}
