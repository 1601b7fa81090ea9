// Stand-in for Crestron.SimplSharp.CrestronIO.Stream: a stream that hands every call on to the System.IO.Stream
// it wraps (InternalStream).
namespace Crestron.SimplSharp.CrestronIO
{
    public class Stream : System.IO.Stream
    {
        protected Stream(System.IO.Stream internalStream) { InternalStream = internalStream; }

        public System.IO.Stream InternalStream { get; protected set; }

        public override bool CanRead { get { return InternalStream.CanRead; } }
        public override bool CanSeek { get { return InternalStream.CanSeek; } }
        public override bool CanWrite { get { return InternalStream.CanWrite; } }
        public override long Length { get { return InternalStream.Length; } }
        public override long Position { get { return InternalStream.Position; } set { InternalStream.Position = value; } }
        public override void Flush() { InternalStream.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return InternalStream.Read(buffer, offset, count); }
        public override long Seek(long offset, System.IO.SeekOrigin origin) { return InternalStream.Seek(offset, origin); }
        public long Seek(long offset, SeekOrigin origin) { return InternalStream.Seek(offset, (System.IO.SeekOrigin)origin); }
        public override void SetLength(long value) { InternalStream.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { InternalStream.Write(buffer, offset, count); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) InternalStream.Dispose();
            base.Dispose(disposing);
        }
    }
}
