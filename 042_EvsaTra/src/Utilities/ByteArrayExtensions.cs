/*
 * Byte array helpers for logging and for decoding device payloads.
 */
using System;
using System.Linq;
using System.Text;

namespace EvsaTra.Utilities
{
    public static class ByteArrayExtensions
    {
        public static string ToHexString(this byte[] value)
        {
            return string.Join(" ", value.Select(b => $"0x{b:X2}"));
        }

        public static float ToFloatValue(this byte[] value)
        {
            // Reverses the bytes first, so the array is read big-endian on a little-endian host:
            // 3F 80 00 00 gives 1.0f.
            return BitConverter.ToSingle(value.Reverse().ToArray(), 0);
        }

        public static byte[] Join(this byte[] value, byte[] byteArray)
        {
            return value.Concat(byteArray).ToArray();
        }

        public static string ToAsciiHexString(this byte[] value)
        {
            return BitConverter.ToString(value);
        }

        public static string ToAsciiString(this byte[] value)
        {
            return Encoding.ASCII.GetString(value).Trim();
        }

        public static ushort ToUshort(this byte[] value)
        {
            // Reads only the first two bytes, in host order, unlike ToFloatValue.
            return BitConverter.ToUInt16(value, 0);
        }
    }
}
