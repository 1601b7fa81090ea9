/*
 * Takes the payload minus its final two bytes as an ASCII serial string, so a ten-byte payload
 * yields eight characters; a payload shorter than two bytes gives a negative length.
 */
using System.Linq;
using EvsaTra.Interfaces;
using EvsaTra.Utilities;
using ZENLETIX.SimplSharp.Library.IO.Common;

namespace EvsaTra.Models
{
    public class GetSerialModel:IDanteEnabledLoudspeakersResponseModel
    {
        public string Serial { get; private set; }

        public GetSerialModel()
        {
        }
        public virtual void Configure(ByteBuffer buffer)
        {
            Serial = buffer.SubByteBuffer(0, buffer.Length() - 2).ToArray().ToAsciiString();
        }
    }
}
