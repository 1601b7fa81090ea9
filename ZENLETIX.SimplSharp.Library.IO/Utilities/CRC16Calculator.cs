namespace ZENLETIX.SimplSharp.Library.IO.Utilities
{
    public static class CRC16Calculator
    {
        /// <summary>
        /// CRC-16/CCITT-FALSE (polynomial 0x1021, initial value 0xFFFF) of the bytes, high byte first.
        /// </summary>
        public static byte[] ComputeChecksum(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return new byte[] { (byte)(crc >> 8), (byte)crc };
        }
    }
}
