/*
 * Exposes each of the eight bits of a power check byte as a named property. Each property passes
 * its GetBit result through MathExtensions.BooleanToggle with 1, so it reports that helper's
 * result, not the raw bit. Master and aux status blocks each carry one, and GetDeviceStatusModel
 * hands them out.
 */
using EvsaTra.Interfaces;
using EvsaTra.Utilities;

namespace EvsaTra.Models
{
    public class PowerCheck:ByteDataBase
    {
        public ushort AmpError { get { return MathExtensions.BooleanToggle(GetBit(7), 1); } }
        public ushort NewDspBoard { get { return MathExtensions.BooleanToggle(GetBit(6), 1); } }
        public ushort PowerSupplyTempHigh { get { return MathExtensions.BooleanToggle(GetBit(5), 1); } }
        public ushort Voltage3_3VBad { get { return MathExtensions.BooleanToggle(GetBit(4), 1); } }
        public ushort VoltageMinus12VBad { get { return MathExtensions.BooleanToggle(GetBit(3), 1); } }
        public ushort Voltage1_8VBad { get { return MathExtensions.BooleanToggle(GetBit(2), 1); } }
        public ushort Voltage12VBad { get { return MathExtensions.BooleanToggle(GetBit(1), 1); } }
        public ushort Voltage5VBad { get { return MathExtensions.BooleanToggle(GetBit(0), 1); } }

        /// <summary>
        /// Leaves the stored byte to ByteDataBase's parameterless constructor.
        /// </summary>
        public PowerCheck() { }
        public PowerCheck(byte powerCheckByte) : base(powerCheckByte) { }
    }
}
