// Stand-in for Crestron.SimplSharp.CrestronIO.Stream: the SDK's stream, handing on to a System.IO.Stream.
using System;

namespace Crestron.SimplSharp.CrestronIO
{
    public class Stream : IDisposable
    {
        protected Stream(System.IO.Stream inner) { InternalStream = inner; }
        /// <summary>The .NET stream behind this one.</summary>
        public System.IO.Stream InternalStream { get; private set; }
        public long Length { get { return InternalStream.Length; } }
        public long Position { get { return InternalStream.Position; } set { InternalStream.Position = value; } }
        public int Read(byte[] buffer, int offset, int count) { return InternalStream.Read(buffer, offset, count); }
        public void Write(byte[] buffer, int offset, int count) { InternalStream.Write(buffer, offset, count); }
        public void Close() { InternalStream.Close(); }
        public void Dispose() { InternalStream.Dispose(); }
    }
}
