/*
 * Decodes one ten-byte auxiliary status block by fixed offsets. Bit-field bytes are wrapped in
 * OpenCoil, PowerCheck, Flags3 and Flags4, and byte pairs are combined into temperature readings.
 * GetDeviceStatusModel builds one of these for each aux block it finds.
 */
using ZENLETIX.SimplSharp.Library.IO.Common;

namespace EvsaTra.Models
{
    public class AuxStatusModel
    {
        public OpenCoil OpenCoil { get; set; }
        public ushort Preset { get; set; }
        public PowerCheck PowerCheck { get; set; }
        public ushort AmpTemperature { get; set; }
        public ushort PowerSupplyTemperature { get; set; }
        public Flags3 Flags3 { get; set; }
        public Flags4 Flags4 { get; set; }
        public byte Busy { get; set; }

        public AuxStatusModel(ByteBuffer buffer)
        {
            this.OpenCoil = new OpenCoil(buffer.ByteAt(0));
            this.Preset = buffer.ByteAt(1);
            this.PowerCheck = new PowerCheck(buffer.ByteAt(2));
            // Ten-bit reading: byte 3 shifted left two, plus the top two bits of byte 4. Bytes
            // 0x64 and 0x80 give 400 | 2 = 402.
            this.AmpTemperature = (ushort)((buffer.ByteAt(3) << 2) | (buffer.ByteAt(4) >> 6));
            this.PowerSupplyTemperature = (ushort)((buffer.ByteAt(5) << 2) | (buffer.ByteAt(6) >> 6));
            this.Flags3 = new Flags3(buffer.ByteAt(7));
            this.Flags4 = new Flags4(buffer.ByteAt(8));
            this.Busy = buffer.ByteAt(9);
        }
    }
}
