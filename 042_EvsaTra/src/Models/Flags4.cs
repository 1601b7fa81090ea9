/*
 * Exposes named bits of a fourth flag byte, each property reading a fixed position through GetBit.
 * AuxStatusModel builds it from byte 8 of each aux block, the byte just before the busy byte.
 */
using EvsaTra.Interfaces;

namespace EvsaTra.Models
{
    public class Flags4 : ByteDataBase
    {
        public ushort AmpTemperatureTooHigh { get { return GetBit(7); } }
        public ushort RemotePowerOn { get { return GetBit(6); } }
        public ushort AuxTypeICR { get { return GetBit(5); } }
        public ushort AuxTypeICR16_8 { get { return GetBit(4); } }
        public ushort AuxTypeICLiveFixed { get { return GetBit(3); } }
        public ushort AuxTypeICLiveMobile { get { return GetBit(3); } }
        public ushort WinkLedOn { get { return GetBit(2); } }
        public ushort ICLiveLM { get { return GetBit(1); } }
        public ushort MasterOutPin { get { return GetBit(0); } }
        public Flags4(byte data) : base(data) { }
    }
}
