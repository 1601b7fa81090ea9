/*
 * Reads the audio delay reply as a float made from the first four payload bytes through
 * ToFloatValue; any bytes after those four are ignored.
 */
using System.Linq;
using EvsaTra.Interfaces;
using EvsaTra.Utilities;
using ZENLETIX.SimplSharp.Library.IO.Common;

namespace EvsaTra.Models
{
    public class GetAudioDelayModel:IDanteEnabledLoudspeakersResponseModel
    {
        public float AudioDelay { get; private set; }

        public GetAudioDelayModel()
        {
        }
        public virtual void Configure(ByteBuffer buffer)
        {
            var data = buffer.SubByteBuffer(0, 4).ToArray();
            AudioDelay = data.ToFloatValue();
            
        }
    }
}
