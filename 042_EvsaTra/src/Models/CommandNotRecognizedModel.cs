/*
 * Parses the reply sent when the device does not recognize a command, keeping the eight bytes that
 * start at offset 1, rendered by ToAsciiHexString, as the message string.
 */
using System.Linq;
using EvsaTra.Interfaces;
using EvsaTra.Utilities;
using ZENLETIX.SimplSharp.Library.IO.Common;

namespace EvsaTra.Models
{
    public class CommandNotRecognizedModel: IDanteEnabledLoudspeakersResponseModel
    {
        public string CommandNotRecognizedMessage { get; private set; }

        public CommandNotRecognizedModel()
        {

        }
        public virtual void Configure(ByteBuffer buffer)
        {
            CommandNotRecognizedMessage = buffer.SubByteBuffer(1, 8).ToArray().ToAsciiHexString();
        }
    }
}
