/*
 * Formats the whole reply payload as uppercase two-digit hex bytes joined by colons, so bytes
 * 0x0A, 0x1B, 0x2C become "0A:1B:2C"; the byte count is not checked.
 */
using ZENLETIX.SimplSharp.Library.IO.Common;
using System.Linq;
using EvsaTra.Interfaces;

namespace EvsaTra.Models
{
    public class GetMacAddressModel:IDanteEnabledLoudspeakersResponseModel
    {
        public string MacAddress { get; private set; }

        public GetMacAddressModel()
        {
            
        }
        public virtual void Configure(ByteBuffer buffer)
        {
            MacAddress = string.Join(":", buffer.ToArray().Select(b => b.ToString("X2")));
        }
    }
}
