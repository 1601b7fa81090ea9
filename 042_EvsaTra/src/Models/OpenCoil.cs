/*
 * Maps the eight bits of one open-coil byte to eight speaker properties in reverse order, Speaker1
 * reading bit 7 and Speaker8 reading bit 0. GetDeviceStatusModel exposes Speaker1 of the master
 * block as MasterOpenCoilVersion.
 */
using EvsaTra.Interfaces;

namespace EvsaTra.Models
{
    public class OpenCoil : ByteDataBase
    {
        public ushort Speaker1 { get { return GetBit(7); } }
        public ushort Speaker2 { get { return GetBit(6); } }
        public ushort Speaker3 { get { return GetBit(5); } }
        public ushort Speaker4 { get { return GetBit(4); } }
        public ushort Speaker5 { get { return GetBit(3); } }
        public ushort Speaker6 { get { return GetBit(2); } }
        public ushort Speaker7 { get { return GetBit(1); } }
        public ushort Speaker8 { get { return GetBit(0); } }
        public OpenCoil(byte data) : base(data) { }
    }
}
