// Stand-in for Crestron.SimplSharp.CrestronIO.MemoryStream, handed on to System.IO.MemoryStream (or to the
// System.IO.Stream it is given).
namespace Crestron.SimplSharp.CrestronIO
{
    public class MemoryStream : Stream
    {
        public MemoryStream() : base(new System.IO.MemoryStream()) { }
        public MemoryStream(byte[] buffer) : base(new System.IO.MemoryStream(buffer)) { }
        public MemoryStream(System.IO.Stream stream) : base(stream) { }
    }
}
