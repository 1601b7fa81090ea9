namespace EvsaTra.Interfaces
{
    /// <summary>
    /// A status byte read bit by bit. Two of one type with the same byte are equal, so a state
    /// reports a change only when the byte changes.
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

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((ByteDataBase)obj).Data == Data;
        }

        public override int GetHashCode()
        {
            return Data;
        }
    }
}
