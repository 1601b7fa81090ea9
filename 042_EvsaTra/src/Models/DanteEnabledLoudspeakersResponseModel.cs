using EvsaTra.Protocol;

namespace EvsaTra.Models
{
    /// <summary>
    /// A parsed reply: its command byte, the request counter it answers, and (in the generic form) its data.
    /// </summary>
    public abstract class DanteEnabledLoudspeakersResponseModel
    {
        public byte Command { get; protected set; }

        public byte[] ResponseID { get; protected set; }

        /// <summary>
        /// Picks the data model from the reply's command byte; a command that no request expects is a
        /// "command not recognized" reply.
        /// </summary>
        public static DanteEnabledLoudspeakersResponseModel ParseData(MessageResponse message)
        {
            byte command = message.GetCommand();

            if (command == Protocol.Command.GetMacAddress.CommandResponse)
                return new DanteEnabledLoudspeakersResponseModel<GetMacAddressModel>(message);
            if (command == Protocol.Command.GetDeviceStatus.CommandResponse)
                return new DanteEnabledLoudspeakersResponseModel<GetDeviceStatusModel>(message);
            if (command == Protocol.Command.GetMCUFWVersion.CommandResponse)
                return new DanteEnabledLoudspeakersResponseModel<GetMCUFWVersionModel>(message);
            if (command == Protocol.Command.GetAuxSerial.CommandResponse)
                return new DanteEnabledLoudspeakersResponseModel<GetSerialModel>(message);
            if (command == Protocol.Command.GetAudioDelay.CommandResponse)
                return new DanteEnabledLoudspeakersResponseModel<GetAudioDelayModel>(message);
            return new DanteEnabledLoudspeakersResponseModel<CommandNotRecognizedModel>(message);
        }
    }
}
