/*
 * Converts between byte arrays and strings whose characters are the digits of a positional number
 * in the given alphabet, using BigInteger. GetFromBas parses through the MX reverse lookup, and
 * GetFromBytes emits digits by repeatedly dividing by the alphabet length.
 */
using System.Numerics;

namespace TalraTix {
    public static class Gen {
        public static string GetArrayDef(this byte[][] arr, string varName) => "";
    }
    public class BaseChar {
        public readonly string BAS;
        private readonly BigInteger BasLen;
        /// <summary>
        /// Maps a character code to its digit value; 255 marks a character outside the alphabet,
        /// and a repeated character keeps its last position.
        /// </summary>
        private readonly byte[] MX = AM.ArrayOf(() => (byte)255, 256);

        public BaseChar(string bas) {
            BAS = bas;
            BasLen = new(bas.Length);
            for (int i = 0; i < bas.Length; i++) MX[bas[i]] = (byte)i;
        }

        public byte[] GetFromBas(string bas) {
            BigInteger getBig(int k) {
                var x = MX[bas[k]];
                if (x == 255) throw new ArgumentException("invalid character ix:" + k);
                return new BigInteger(x);
            }
            try {
                // Reads the most significant digit first: with 32 characters, digits 1 then 0 give
                // 1*32+0 = 32. An empty or invalid input is caught below and yields an empty
                // array.
                var bRes = getBig(0);
                for (int i = 1; i < bas.Length; i++)
                    bRes = BigInteger.Multiply(bRes, BasLen) + getBig(i);
                return bRes.ToByteArray();
            } catch (Exception ex) {
                AM.Ex(ex, this + "GetFromBas " + bas);
                return Array.Empty<byte>();
            }
        }
        public string GetFromBytes(byte[] bytes, int len) {
            // BigInteger reads the bytes little-endian, so appending a zero byte keeps the value
            // positive when the top byte is above 0x7F.
            if (bytes.Last() > 0x7F)Array.Resize(ref bytes, bytes.Length + 1);
            var bVal = new BigInteger(bytes);
            var chrs = new char[len];

            // Writes the least significant digit first and pads with BAS[0] once the value reaches
            // zero; any digits beyond len are dropped.
            for (int i = 0; i < len; i++) {
                int ix = 0;
                if (!bVal.IsZero) {
                    bVal = BigInteger.DivRem(bVal, BasLen, out var iDiv);
                    ix = (int)iDiv;
                }
                chrs[i] = BAS[ix];
            }
            return new string(chrs);
        }
        public static BaseChar CreateB58() => new BaseChar("AaBbCcDdEeFfGgHhJjiKkLlMmNnoPpQqRrSsTtUuVvWwXxYyZz23456789");
        public static BaseChar CreateKEY() => new BaseChar("ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
    }
}
