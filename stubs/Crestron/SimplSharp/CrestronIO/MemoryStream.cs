// Stand-in for Crestron.SimplSharp.CrestronIO.MemoryStream (System.IO.MemoryStream).
namespace Crestron.SimplSharp.CrestronIO
{
    public class MemoryStream : Stream
    {
        public MemoryStream(byte[] buffer) : base(new System.IO.MemoryStream(buffer)) { }
    }
}
