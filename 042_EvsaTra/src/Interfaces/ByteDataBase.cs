namespace EvsaTra.Interfaces
{
    /// <summary>
    /// A status byte read bit by bit.
    /// </summary>
    public class ByteDataBase
    {
        protected byte Data { get; private set; }

        public ByteDataBase() { }

        public ByteDataBase(byte data)
        {
            Data = data;
        }

        /// <summary>
        /// 1 when bit (0 = least significant) is set, else 0.
        /// </summary>
        protected ushort GetBit(int bit)
        {
            return (ushort)((Data >> bit) & 0x01);
        }
    }
}
