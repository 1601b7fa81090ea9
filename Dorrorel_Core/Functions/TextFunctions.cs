using System.Text;

namespace Dorrorel_Core.Functions
{
    /// <summary>Text helpers for log output.</summary>
    public static class TextFunctions
    {
        /// <summary>Printable ASCII stays as it is; every other byte is written as \xHH (e.g. CR LF -> \x0D\x0A).</summary>
        public static string ByteArrayToMixAscii(byte[] bytes)
        {
            if (bytes == null) return "";
            var sb = new StringBuilder(bytes.Length);
            foreach (var b in bytes)
            {
                if (b >= 0x20 && b < 0x7F) sb.Append((char)b);
                else sb.Append("\\x").Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
