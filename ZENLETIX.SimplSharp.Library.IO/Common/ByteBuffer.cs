using System.Collections.Generic;

namespace ZENLETIX.SimplSharp.Library.IO.Common
{
    /// <summary>
    /// A growable byte sequence for building and reading protocol frames.
    /// </summary>
    public class ByteBuffer
    {
        private readonly List<byte> bytes;

        public ByteBuffer()
        {
            bytes = new List<byte>();
        }

        public ByteBuffer(byte[] data)
        {
            bytes = new List<byte>(data ?? new byte[0]);
        }

        public void Append(byte value)
        {
            bytes.Add(value);
        }

        public void Append(byte[] values)
        {
            if (values != null)
                bytes.AddRange(values);
        }

        public byte ByteAt(int index)
        {
            return bytes[index];
        }

        public int Length()
        {
            return bytes.Count;
        }

        /// <summary>
        /// A copy of length bytes from start; throws when the range runs past the end.
        /// </summary>
        public ByteBuffer SubByteBuffer(int start, int length)
        {
            return new ByteBuffer(bytes.GetRange(start, length).ToArray());
        }

        public byte[] ToArray()
        {
            return bytes.ToArray();
        }

        public void Clear()
        {
            bytes.Clear();
        }
    }
}
