// Stand-in for Crestron.Infrastructure.CRC: the standard CRC-32.
using System;

namespace Crestron.Infrastructure
{
    public static class CRC
    {
        public static uint GetCRC32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            return ~crc;
        }
    }
}
