/*
 * Builds outgoing request frames and wraps them in DanteEnabledLoudspeakersRequest objects. Every
 * frame gets a header in PreBuffer made of a running count, a length, the device and processor MAC
 * buffers and eight fixed bytes. The standard builder then puts a prefixed, length-counted,
 * CRC-checked command into Buffer, while the override builder puts only the raw payload there.
 * SetDeviceMac and SetProcessorMac must run before building, since both builders copy whatever the
 * MAC buffers hold at that moment. All builders share the static count and advance it by one per
 * frame.
 */
using System;
using System.Linq;
using ZENLETIX.SimplSharp.Library.IO.Common;
using ZENLETIX.SimplSharp.Library.IO.Utilities;
using EvsaTra.Interfaces;
using EvsaTra.Models;
using EvsaTra.Utilities;


namespace EvsaTra.Protocol
{
    static class ProtocolUtil
    {
        /// <summary>
        /// Two fixed bytes that open the body of every standard frame, before the address.
        /// </summary>
        private static readonly byte[] PREFIX = new byte[] { 0x52, 0x48 };

        /// <summary>
        /// Filled by SetProcessorMac and SetDeviceMac; each Set call clears the buffer first, so it
        /// always holds eight bytes.
        /// </summary>
        private static ByteBuffer PROCESSORMACBUFFER = new ByteBuffer();
        /// <summary>
        /// Copied into each header ahead of the processor MAC buffer.
        /// </summary>
        private static ByteBuffer DEVICEMACBUFFER = new ByteBuffer();
        /// <summary>
        /// The frame count of our RH messages we are sending.  This will
        /// increment with each message we send.
        /// </summary>
        private static int commandCount = 0x01;

        /// <summary>
        /// Converts the text with ToMacAddressBytes and stores the eight-byte header form,
        /// replacing any earlier value.
        /// </summary>
        public static void SetProcessorMac(string stringMac)
        {
            var byteMac = stringMac.ToMacAddressBytes();
            ConvertMacToProtocolMac(byteMac, PROCESSORMACBUFFER);
        }

        public static void SetDeviceMac(string stringMac)
        {
            var byteMac = stringMac.ToMacAddressBytes();
            ConvertMacToProtocolMac(byteMac, DEVICEMACBUFFER);
        }

        /// <summary>
        /// Expands a six-byte MAC to eight bytes by inserting two 0xFF bytes after the third: 00 11
        /// 22 33 44 55 becomes 00 11 22 FF FF 33 44 55. Fewer than six input bytes throw on
        /// indexing, and bytes past the sixth are dropped.
        /// </summary>
        private static void ConvertMacToProtocolMac(byte[] byteMac, ByteBuffer buffer)
        {
            // Clearing first keeps a repeated call from appending to an earlier MAC.
            buffer.Clear();
            buffer.Append(byteMac[0]);
            buffer.Append(byteMac[1]);
            buffer.Append(byteMac[2]);
            buffer.Append((byte)0xff);
            buffer.Append((byte)0xff);
            buffer.Append(byteMac[3]);
            buffer.Append(byteMac[4]);
            buffer.Append(byteMac[5]);
        }

        /// <summary>
        /// Converts the string with StringUtil.toByteArray and delegates to BuildRequestMessage, so
        /// the count advances the same way.
        /// </summary>
        public static MessageRequest BuildRequestMessageString(Command command, byte address = 0x00, string data = "")
        {
            return ProtocolUtil.BuildRequestMessage(command, address, StringUtil.toByteArray(data));
        }

        public static MessageRequest BuildRequestMessage(Command command, byte address = 0x00, byte[] data = null)
        {
            

            // Both the MessageRequest and the header receive the count's value before the
            // increment at the end of the method.
            MessageRequest message = new MessageRequest(command, commandCount.ToByteArrayBE());
            // Header length field is 24 plus the payload length, so no payload gives 24 and a
            // two-byte payload gives 26.
            ushort dataLength = 24;
            if (data != null)
                dataLength += (ushort)data.Count();
            // Prebuffer
            message.PreBuffer.Append(commandCount.ToByteArrayBE());
            message.PreBuffer.Append(new byte[] { 0xFB, 0x06 });
            message.PreBuffer.Append(dataLength.ToByteArrayBE());
            message.PreBuffer.Append(DEVICEMACBUFFER.ToArray());
            message.PreBuffer.Append(PROCESSORMACBUFFER.ToArray());
            // Eight fixed header bytes; the override builder uses a different set that carries the
            // command byte.
            message.PreBuffer.Append(new byte[] { 0x00, 0x00, 0x00, 0x1B, 0xDE, 0x00, 0x00, 0x02 });

            // End Prebuffer

            message.Buffer.Append(PREFIX);
            message.Buffer.Append(address); // address added to command
            // Big-endian value of 1 plus the payload length, written before the command byte.
            message.Buffer.Append(GetPacketLength(data));
            message.Buffer.Append(command.Data);

            if (data != null)
                message.Buffer.Append(data);

            // The checksum covers everything in Buffer so far, from prefix through payload, and is
            // appended after it. The PreBuffer header is not included.
            var crc = GetCrc(message.Buffer.ToArray());

            if(crc != null)
            message.Buffer.Append(crc);

            // Incremented only once the frame is complete. Past int.MaxValue the int wraps to
            // negative in C#'s default unchecked context.
            commandCount++;
            return message;
        }

        /// <summary>
        /// BuildOverrideRequestMessage
        /// The Audio Delay does not follow the established communications format and will
        /// not return a valid response if used with the standard builder so the 
        /// overrid is used.
        /// </summary>
        public static MessageRequest BuildOverrideRequestMessage(Command command, byte address = 0x00, byte[] data = null)
        {
            // Local function that captures data and returns 10 plus the payload length, so a
            // four-byte payload gives 14.
            ushort GetdataLength()
            {
                ushort length = 10;
                if (data != null)
                    length += (ushort)data.Count();
                return length;
            }

            MessageRequest message = new MessageRequest(command, commandCount.ToByteArrayBE());
            var dataLength = GetdataLength();

            // Prebuffer
            message.PreBuffer.Append(commandCount.ToByteArrayBE());
            // Differs from the standard header's 0xFB 0x06 in its second byte.
            message.PreBuffer.Append(new byte[] { 0xFB, 0x00 });
            message.PreBuffer.Append(dataLength.ToByteArrayBE());
            message.PreBuffer.Append(DEVICEMACBUFFER.ToArray());
            message.PreBuffer.Append(PROCESSORMACBUFFER.ToArray());
            // Unlike the standard builder, the command byte sits in this fixed tail, and Buffer
            // gets no prefix, address, length, command or CRC.
            message.PreBuffer.Append(new byte[] { 0x00, 0x00, 0x00, (byte)command.Data, 0x00, 0x1A, 0x00, 0x1B });
            // End Prebuffer

            if (data != null)
                message.Buffer.Append(data);
  
            commandCount++;
            return message;
        }

        /// <summary>
        /// Heartbeat requests come from the processor and carry no payload.
        /// </summary>
        internal static DanteEnabledLoudspeakersRequest GetHeartBeat(IDanteEnabledLoudspeakersProcessor sender)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.Heartbeat, 0x00, null));
        }

        internal static DanteEnabledLoudspeakersRequest GetMacAddress(IDanteEnabledLoudspeakersComponent sender, byte address = 0x00)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.GetMacAddress, address, null));
        }

        internal static DanteEnabledLoudspeakersRequest GetDeviceStatus(IDanteEnabledLoudspeakersProcessor sender)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.GetDeviceStatus, 0x00, null));
        }

        /// <summary>
        /// Uses the override builder, as SetAudioDelay does.
        /// </summary>
        internal static DanteEnabledLoudspeakersRequest GetAudioDelay(IDanteEnabledLoudspeakersComponent sender)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildOverrideRequestMessage(Command.GetAudioDelay, 0x00, null));
        }

        internal static DanteEnabledLoudspeakersRequest GetAuxStatus(IDanteEnabledLoudspeakersComponent sender)
        {
            // Sends a single zero byte as payload, so the header length is 25 and the packet
            // length 2.
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.GetAuxStatus, 0x00, new byte[1]));
        }

        internal static DanteEnabledLoudspeakersRequest GetMCUFWVersion(IDanteEnabledLoudspeakersProcessor sender, byte address = 0x00)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.GetMCUFWVersion, address, null));
        }
        internal static DanteEnabledLoudspeakersRequest GetMCUFWVersion(IDanteEnabledLoudspeakersComponent sender, byte address = 0x00)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.GetMCUFWVersion, address, null));
        }

        internal static DanteEnabledLoudspeakersRequest GetAuxSerialNumber(IDanteEnabledLoudspeakersComponent sender, byte address = 0x00)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.GetAuxSerial, address));
        }

        internal static DanteEnabledLoudspeakersRequest SetPowerOff(IDanteEnabledLoudspeakersComponent sender)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetPowerOff, 0x00, null));
        }

        internal static DanteEnabledLoudspeakersRequest SetPowerOn(IDanteEnabledLoudspeakersComponent sender)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetPowerOn, 0x00, null));
        }

        internal static DanteEnabledLoudspeakersRequest SetMuteOff(IDanteEnabledLoudspeakersComponent sender)
        {
            // Mute off and mute on differ only in the first payload byte, 0x00 versus 0x01.
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetMuteOff, 0x00, new byte[]{0x00, 0x00}));
        }

        internal static DanteEnabledLoudspeakersRequest SetMuteOn(IDanteEnabledLoudspeakersComponent sender)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetMuteOn, 0x00, new byte[] { 0x01, 0x00 }));
        }

        internal static DanteEnabledLoudspeakersRequest SetVolume(IDanteEnabledLoudspeakersComponent sender, ushort? volume, bool polarity = false)
        {
            // Volume is clamped to 0–200 before narrowing to a byte, so 250 is sent as 200 and the
            // cast cannot wrap.
            byte clampedUshort = (byte)MathExtensions.Clamp(volume, (ushort)0, (ushort)200);
            // Second payload byte is 1 when polarity is true and 0 otherwise.
            byte polarityByte = (byte)(polarity ? 1 : 0);
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetVolume, 0x00, new byte[] { clampedUshort, polarityByte }));
        }

        internal static DanteEnabledLoudspeakersRequest SetAudioDelay(IDanteEnabledLoudspeakersComponent sender, float audioDelay)
        {
            // The float converted with ToByteArrayBE is the override frame's only payload.
            byte[] data = audioDelay.ToByteArrayBE();

            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildOverrideRequestMessage(Command.SetDelay, 0x00, data));
        }

        internal static DanteEnabledLoudspeakersRequest SetInputSelect(IDanteEnabledLoudspeakersComponent sender, ushort inputID)
        {
            // The ushort is narrowed to a byte that keeps only the low eight bits, so 300 is sent
            // as 44.
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetInputSelection, 0x00, new byte[] { (byte)inputID }));
        }

        internal static DanteEnabledLoudspeakersRequest SetPresetStore(IDanteEnabledLoudspeakersComponent sender, ushort presetID)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetPresetStore, 0x00, new byte[] { (byte)presetID }));
        }

        internal static DanteEnabledLoudspeakersRequest SetPresetLoad(IDanteEnabledLoudspeakersComponent sender, ushort presetID)
        {
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetPresetLoad, 0x00, new byte[] { (byte)presetID }));
        }
        internal static DanteEnabledLoudspeakersRequest SetPresetDelete(IDanteEnabledLoudspeakersComponent sender, ushort presetID)
        {
            // Sends the preset byte twice; as in the other preset calls, ids above 255 lose their
            // high bits.
            return new DanteEnabledLoudspeakersRequest(sender, ProtocolUtil.BuildRequestMessage(Command.SetPresetDelete, 0x00, new byte[] { (byte)presetID, (byte)(presetID) }));
        }

        /// <summary>
        /// Returns 1 plus the payload length as a big-endian ushort: null gives 1, and a two-byte
        /// payload gives 3.
        /// </summary>
        internal static byte[] GetPacketLength(byte[] _data)
        {
            ushort length = 1;
            if(_data != null)
                length = (ushort)(length + _data.Count());
            return length.ToByteArrayBE();
        }

        /// <summary>
        /// Computes the CRC16 over the given body bytes; BuildRequestMessage appends the result
        /// only when it is not null.
        /// </summary>
        internal static byte[] GetCrc(byte[] rhCommand)
        {
            return CRC16Calculator.ComputeChecksum(rhCommand);
        }
    }
}
