/*
 * Holds a pair of 16-bit delay values, Right and Left, and converts them to and from a four-byte
 * big-endian form. The buffer constructor reads Right from bytes 0–1 and Left from bytes 2–3.
 * GetByteArray writes them back in the same order, so the two round-trip.
 */
using ZENLETIX.SimplSharp.Library.IO.Common;
using System;

namespace EvsaTra.Models
{
    public class AudioDelay
    {
        public ushort Right { get; set; }
        public ushort Left { get; set; }
        /// <summary>
        /// The sum is cast to ushort, so it wraps past 65535: Right 40000 plus Left 30000 gives
        /// 70000, which becomes 4464.
        /// </summary>
        public ushort Value { get { return (ushort)(this.Right + this.Left); } }

        public AudioDelay()
        {
            this.Right = 0;
            this.Left = 0;
        }

        public AudioDelay(ByteBuffer buffer)
        {
            // High byte first: bytes 0x01, 0x2C give 0x012C, which is 300.
            this.Right = (ushort)((buffer.ByteAt(0) << 8) | buffer.ByteAt(1));
            this.Left = (ushort)((buffer.ByteAt(2) << 8) | buffer.ByteAt(3));
        }

        public AudioDelay(AudioDelay other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            this.Right = other.Right;
            this.Left = other.Left;
        }

        public byte[] GetByteArray()
        {
            var bytes = new byte[4];

            bytes[0] = (byte)(this.Right >> 8);
            bytes[1] = (byte)(this.Right & 0xFF);

            bytes[2] = (byte)(this.Left >> 8);
            bytes[3] = (byte)(this.Left & 0xFF);

            return bytes;
        }
    }
}
