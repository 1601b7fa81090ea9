/*
 * Exposes named bits of a third flag byte through GetBit at fixed positions, with no property for
 * bit 1; AuxStatusModel builds it from byte 7 of an aux block.
 */
using EvsaTra.Interfaces;

namespace EvsaTra.Models
{
    public class Flags3:ByteDataBase
    {
        public ushort AuxPresent { get { return GetBit(7); } }
        public ushort DAE3 { get { return GetBit(6); } }
        public ushort DAE2 { get { return GetBit(5); } }
        public ushort SevenSegmentDisplayOn { get { return GetBit(4); } }
        public ushort SevenSegmentEnabled { get { return GetBit(3); } }
        public ushort SevenSegmentDotEnabled { get { return GetBit(2); } }
        public ushort RS485 { get { return GetBit(0); } }
        public Flags3(byte data) : base(data) { }
    }
}
