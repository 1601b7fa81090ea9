/*
 * Splits a device status payload into one master block and up to four auxiliary blocks. Configure
 * hands bytes 0–15 to MasterStatusModel and skips byte 16. It then cuts ten-byte slices starting
 * at 17, 27, 37 and 47 into AuxStatusModel instances for as long as the buffer is long enough. The
 * Master* properties are shortcuts into MasterStatus and need Configure to have run first, since
 * MasterStatus stays null until then.
 */
using System.Collections.Generic;
using EvsaTra.Interfaces;
using ZENLETIX.SimplSharp.Library.IO.Common;

namespace EvsaTra.Models
{
    public class GetDeviceStatusModel:IDanteEnabledLoudspeakersResponseModel
    {
        public MasterStatusModel MasterStatus { get; private set; }
        public List<AuxStatusModel> AuxStatuses { get; private set; }

        // Some simpler properties for easier programming
        public ushort MasterOpenCoilVersion
        {
            get
            {
                return MasterStatus.OpenCoil.Speaker1;
            }
        }

        public float MasterAudioDelay
        {
            get
            {
                return MasterStatus.AudioDelay;
            }
        }

        public ushort MasterVolume
        {
            get
            {
                return MasterStatus.Volume;
            }
        }

        public ushort MasterMuteState
        {
            get
            {
                return MasterStatus.Flags1.MuteOn;
            }
        }

        public ushort MasterPreset
        {
            get
            {
                return MasterStatus.Preset;
            }
        }

        public PowerCheck MasterPowercheck
        {
            get
            {
                return MasterStatus.PowerCheck;
            }
        }

        public GetDeviceStatusModel()
        {
            this.AuxStatuses = new List<AuxStatusModel>();
        }

        public virtual void Configure(ByteBuffer buffer)
        {
            this.MasterStatus = new MasterStatusModel(buffer.SubByteBuffer(0, 16));
  
            // Stops at the first slice that does not fit: a 37-byte buffer passes the checks for
            // 27 and 37 bytes and yields two aux entries, then returns before the third. Entries
            // are appended, so a second Configure on the same instance adds to the list rather
            // than replacing it.
            for(int i = 0; i <= 3; i++){            
                
                if (buffer.Length() < 17 + ( 10 * (i + 1))) 
                    return;  
                
                int auxDevicetStartIndex = 17 + (10 * i);
                int length = 10;

                var aux = new AuxStatusModel(buffer.SubByteBuffer(auxDevicetStartIndex, length));
                this.AuxStatuses.Add(aux);            
            }
        }
        public PowerCheck GetAuxPowerCheck(int auxIndex)
        {    
            // Valid indexes run from 0 to one less than the number of aux blocks parsed; any other
            // index throws.
            if ((auxIndex >= 0) && (auxIndex < this.AuxStatuses.Count))
            {
                 return this.AuxStatuses[(int)auxIndex].PowerCheck;
            }
            else
            {
                throw new System.Exception(string.Format("Invalid Index: {0}", auxIndex)); 
           }
        }
    }
}
