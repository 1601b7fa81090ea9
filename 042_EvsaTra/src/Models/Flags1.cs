/*
 * Exposes named bits of one status flag byte, each property returning GetBit for a fixed bit
 * position, with no property for bits 4 and 2; MasterStatusModel builds it from byte 5.
 */
using EvsaTra.Interfaces;

namespace EvsaTra.Models
{
    public class Flags1: ByteDataBase
    {
        public ushort ButtonsLocked { get { return GetBit(7); } }
        public ushort AlarmNC { get { return GetBit(6); } }
        public ushort Alarm { get { return GetBit(5); } }
        public ushort FaultRelayOn { get { return GetBit(3); } }
        public ushort PadOn { get { return GetBit(1); } }
        public ushort MuteOn { get { return GetBit(0); } }

        public Flags1(byte data) : base(data) { }
    }
}
