/*
 * Decodes the sixteen-byte master block of a device status reply by fixed offsets. From byte 7 on,
 * the layout matches an aux block shifted by seven: open coil at 7, preset at 8, power check at 9,
 * and the two ten-bit temperatures at 10–11 and 12–13, built the same way as in AuxStatusModel.
 */
using ZENLETIX.SimplSharp.Library.IO.Common;

namespace EvsaTra.Models
{
    public class MasterStatusModel
    {
        public float AudioDelay { get; set; }
        public ushort Volume { get; set; }
        public Flags1 Flags1 { get; set; }
        public Flags2 Flags2 { get; set; }
        public OpenCoil OpenCoil { get; set; }
        public ushort Preset { get; set; }
        public PowerCheck PowerCheck { get; set; }
        public ushort AmpTemperature { get; set; }
        public ushort PowerSupplyTemperature { get; set; }
        public Flags3 Flags3 { get; set; }
        public Flags4 Flags4 { get; set; }
        public byte Busy { get; set; }


        public MasterStatusModel(ByteBuffer buffer)
        {
            // Volume comes from a single byte, so it ranges from 0 to 255.
            this.Volume = buffer.ByteAt(4);
            this.Flags1 = new Flags1(buffer.ByteAt(5));
            this.OpenCoil = new OpenCoil(buffer.ByteAt(7));
            this.Preset = buffer.ByteAt(8);
            this.PowerCheck = new PowerCheck(buffer.ByteAt(9));
            this.AmpTemperature = (ushort)((buffer.ByteAt(10) << 2) | (buffer.ByteAt(11) >> 6));
            this.PowerSupplyTemperature = (ushort)((buffer.ByteAt(12) << 2) | (buffer.ByteAt(13) >> 6));
        }
    }
}
