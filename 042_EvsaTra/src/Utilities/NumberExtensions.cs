/*
 * Converts ushort, int and float values to byte arrays in host order (LE) or reversed host order
 * (BE), which is big-endian on a little-endian host.
 */
using System;
using System.Linq;
using System.Text;

namespace EvsaTra.Utilities
{
    public static class NumberExtensions
    {
        public static byte[] ToByteArrayBE(this ushort value)
        {
            // Example on a little-endian host: 0x1234 gives {0x12, 0x34}.
            return BitConverter.GetBytes(value).Reverse().ToArray();
        }

        public static byte[] ToByteArrayLE(this ushort value)
        {
            return BitConverter.GetBytes(value);
        }

        public static byte[] ToByteArrayLE(this int value)
        {
            try
            {
                return BitConverter.GetBytes(value);
            }
            catch (Exception)
            {
                // On failure a single zero byte is returned instead of four bytes.
                return new byte[1];
            }
            
        }

        public static byte[] ToByteArrayBE(this int value)
        {
            try
            {
                return BitConverter.GetBytes(value).Reverse().ToArray();
            }
            catch (Exception)
            {
                return new byte[1];
            }
        }

        public static byte[] ToByteArrayBE(this float value)
        {
            // Floats use their four IEEE 754 bytes, reversed here.
            return BitConverter.GetBytes(value).Reverse().ToArray();
        }

        public static byte[] ToByteArrayLE(this float value)
        {
            return BitConverter.GetBytes(value);
        }
    }
}
