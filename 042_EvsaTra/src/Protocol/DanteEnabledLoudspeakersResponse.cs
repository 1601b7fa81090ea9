/*
 * Parses a raw reply frame into a typed response model and answers which kind of reply it is. The
 * constructor takes the first four bytes as the request count and byte 5 as a status that selects
 * the header layout. It slices out the command byte and payload, wraps them in a MessageResponse
 * and lets DanteEnabledLoudspeakersResponseModel.ParseData choose the model type. The Is* methods
 * test that model's generic type, and IsResponse pairs a reply with its request by identifier.
 */
using System;
using System.Linq;
using EvsaTra.Models;

namespace EvsaTra.Protocol
{
    public class DanteEnabledLoudspeakersResponse
    {
        public DanteEnabledLoudspeakersResponseModel Data { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DanteEnabledLoudspeakersResponse"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public DanteEnabledLoudspeakersResponse(byte[] data)
        {
            byte[] requestCount = new byte[4];
            requestCount[0] = data[0];
            requestCount[1] = data[1];
            requestCount[2] = data[2];
            requestCount[3] = data[3];

            var identifier = data[4];
            var status = data[5];
            byte command;
            byte[] data1, data2;

            // Status 1 and status 7 frames differ in header size. Any other status is handled as
            // an error and produces command 0 with an empty payload.
            switch (status)
            {
                // Keeps the first 24 bytes, takes the command from offset 27 and the payload from
                // offset 32, so a 40-byte frame gives an 8-byte payload. A frame shorter than 32
                // bytes makes the array size negative and throws.
                case 1:
                    data1 = new byte[24];
                    System.Array.Copy(data, 0, data1, 0, 24);
                    command = data[27];
                    data2 = new byte[data.Length - 32];
                    System.Array.Copy(data, 32, data2, 0, data.Length - 32);
                    break;
                // Longer header: the command is at offset 37 and the payload starts at 38, so a
                // 40-byte frame leaves 2 payload bytes.
                case 7:
                    data1 = new byte[32];
                    System.Array.Copy(data, 0, data1, 0, 32);
                    command = data[37];
                    data2 = new byte[data.Length - 38];
                    System.Array.Copy(data, 38, data2, 0, data.Length - 38);
                    break;
                default: // error state
                    command = 0x00;
                    data1 = new byte[0];
                    data2 = new byte[0];
                    break;
            }
            // Data
            
                var message = new MessageResponse(command, requestCount, data2);

                this.Data = DanteEnabledLoudspeakersResponseModel.ParseData(message);
            
        }

        internal bool IsError()
        {
            return Data is DanteEnabledLoudspeakersResponseModel<CommandNotRecognizedModel>;
        }

        internal bool IsHeartbeat()
        {
            return Data.Command == Command.Heartbeat.CommandResponse;
        }

        internal bool IsResponse(DanteEnabledLoudspeakersRequest request)
        {
            // Returns false when no model was parsed instead of throwing.
            return Data != null && Data.ResponseID.SequenceEqual(request.CommandResponse);
        }

        internal bool IsDeviceStatusData()
        {
            return Data is DanteEnabledLoudspeakersResponseModel<GetDeviceStatusModel>;
        }

        internal bool IsMCUFWVersionData()
        {
            return Data is DanteEnabledLoudspeakersResponseModel<GetMCUFWVersionModel>;
        }

        /// <summary>
        /// Device status, firmware version and MAC address replies all count as status data, while
        /// controls data is only device status.
        /// </summary>
        internal bool IsStatusData()
        {
            return IsDeviceStatusData() || IsMCUFWVersionData() || IsMacAddressData();
        }

        internal bool IsControlsData()
        {
            return IsDeviceStatusData();
        }

        internal bool IsAudioDelayData()
        {
            return Data is DanteEnabledLoudspeakersResponseModel<GetAudioDelayModel>;
        }

        internal bool IsMacAddressData()
        {
            return Data is DanteEnabledLoudspeakersResponseModel<GetMacAddressModel>;
        }

        internal bool IsSerialData()
        {
            return Data is DanteEnabledLoudspeakersResponseModel<GetSerialModel>;
        }
    }
}
