/*
 * Builds a typed reply model by copying the command byte and response identifier from the message,
 * then handing the reply's data bytes to a freshly created T.
 */
using ZENLETIX.SimplSharp.Library.IO.Common;
using EvsaTra.Interfaces;
using EvsaTra.Protocol;

namespace EvsaTra.Models
{
    public class DanteEnabledLoudspeakersResponseModel<T> : DanteEnabledLoudspeakersResponseModel where T : IDanteEnabledLoudspeakersResponseModel, new()
    {
        public T Data { get; private set; }

        public DanteEnabledLoudspeakersResponseModel(MessageResponse message)
        {
            Command = message.GetCommand();
            ResponseID = message.GetIdentifier();
            // The new() constraint is what lets T be created here. Configure then fills it from a
            // ByteBuffer over the reply data.
            Data = new T();
            Data.Configure(new ByteBuffer(message.GetResponseData()));
        }
    }
}
