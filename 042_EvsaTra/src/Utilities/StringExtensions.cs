/*
 * String helpers that turn text into bytes for sending.
 */
using System;
using System.Linq;
using System.Text;

namespace EvsaTra.Utilities
{
    public static class StringExtensions
    {
        public static byte[] ToByteArray(this string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }


        public static byte[] ToMacAddressBytes(this string macAddress)
        {
            // Colons and dashes both split the text, so "AA:BB-CC" gives 0xAA, 0xBB and 0xCC; any
            // part that is not hex throws.
            string[] hexPart = macAddress.Split(new[] { ':', '-' }, StringSplitOptions.RemoveEmptyEntries);
            return hexPart.Select(hex => Convert.ToByte(hex, 16)).ToArray();
        }
    }
}
