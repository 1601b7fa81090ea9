/*
 * Computes a running CRC-32 over byte ranges, using a 256-entry lookup table built once for the
 * type. Each Update continues from the previous value, so several calls give the same result as
 * one call over the joined bytes.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// The CRC-32 of compressed RTF (polynomial 0xEDB88320, starting at 0, no final inversion).
	/// </summary>
	internal class Crc
	{
		private static readonly uint[] table = CreateTable();
		/// <summary>
		/// Starts at 0 and has no reset, so one instance covers one stream.
		/// </summary>
		private uint value;

		private static uint[] CreateTable()
		{
			uint[] result = new uint[256];

			for (uint i = 0; i < 256; i++)
			{
				uint c = i;

				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}

				result[i] = c;
			}

			return result;
		}

		public void Update(byte[] buffer, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
			{
				value = table[(value ^ buffer[i]) & 0xFF] ^ (value >> 8);
			}
		}

		public uint Value
		{
			get { return value; }
		}
	}
}
