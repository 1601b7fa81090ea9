/*
 * Encodes bytes as Base32 by shifting each byte into an int and taking five bits at a time from
 * the top.
 */
using System.Text;

namespace mellaZa {
	/// <summary>Base32 text of bytes (RFC 4648 alphabet, no padding): 5 bits a character.</summary>
	public class Base32 {
		const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

		public string ToString(byte[] data, int offset, int length) {
			var sb = new StringBuilder((length * 8 + 4) / 5);
			int buffer = 0, bits = 0;
			for(int i = offset; i < offset + length; i++) {
				buffer = (buffer << 8) | data[i];
				bits += 8;
				while(bits >= 5) {
					bits -= 5;
					sb.Append(Alphabet[(buffer >> bits) & 31]);
				}
			}
			// The 1 to 4 leftover bits are zero-padded on the right into one last character. For
			// one byte: 8 bits give one character, and 3 bits remain.
			if(bits > 0)
				sb.Append(Alphabet[(buffer << (5 - bits)) & 31]);
			return sb.ToString();
		}
	}
}
