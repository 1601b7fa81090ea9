/*
 * Exposes named bits of a second status flag byte through GetBit at fixed positions, with no
 * property for bit 1. Each read calls GetBit on the byte passed to the constructor.
 */
using EvsaTra.Interfaces;

namespace EvsaTra.Models
{
    public class Flags2: ByteDataBase
    {
        public ushort PolarityInverted { get { return GetBit(7); } }
        public ushort SignalClipped { get { return GetBit(6); } }
        public ushort SignalPresent { get { return GetBit(5); } }
        public ushort RelayNormalState { get { return GetBit(4); } }
        public ushort EthernetAbsent { get { return GetBit(3); } }
        public ushort AESSelected { get { return GetBit(2); } }
        public ushort RemoteControlConnected { get { return GetBit(0); } }

        public Flags2(byte data) : base(data) { }
    }
}
