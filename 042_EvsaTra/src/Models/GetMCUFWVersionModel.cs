/*
 * Pulls three ASCII fields from fixed offsets of the firmware version reply: the version from
 * bytes 1–8, the serial number from bytes 14–22 and the assembly version from bytes 46–63. Each
 * field is passed through String.Trim, which removes whitespace but not NUL padding.
 */
using System;
using System.Linq;
using System.Text;
using EvsaTra.Interfaces;
using ZENLETIX.SimplSharp.Library.IO.Common;
using ZENLETIX.SimplSharp.Library.IO.Utilities;

namespace EvsaTra.Models
{
    public class GetMCUFWVersionModel:IDanteEnabledLoudspeakersResponseModel
    {
       public string MCUFWVersion { get; private set; }

       public string AssemblyVersion { get; private set; }

       public string SerialNumber { get; private set; }

        public GetMCUFWVersionModel()
        {
        }
        public virtual void Configure(ByteBuffer buffer)
        {
            MCUFWVersion = System.Text.Encoding.ASCII.GetString(buffer.SubByteBuffer(1, 8).ToArray()).Trim();            
            AssemblyVersion = System.Text.Encoding.ASCII.GetString(buffer.SubByteBuffer(46, 18).ToArray()).Trim();            
            SerialNumber = System.Text.Encoding.ASCII.GetString(buffer.SubByteBuffer(14, 9).ToArray()).Trim();
        }
    }
}
