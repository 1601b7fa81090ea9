/*
 * Defines the command table and the message shapes used to talk to the device. Each Command pairs
 * the byte it sends with the byte expected back, and zero means no reply is awaited.
 * MessageRequest wraps a Command with an identifier and two byte buffers that together form the
 * outgoing bytes. MessageResponse carries a received command byte, identifier and payload. Both
 * derive from MessageBase, so either can be handled by its command byte and identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvsaTra.Protocol
{
    public class Command
    {
        public byte Data { get; }
        public CommandType Type { get; }
        public byte CommandResponse { get; private set; }
        /// <summary>
        /// The value is derived rather than stored: GetDeviceStatus, with 0x83, expects a reply,
        /// while SetVolume, with 0x00, does not.
        /// </summary>
        public bool ExpectsResponse { get => CommandResponse != 0x00; }

        /// <summary>
        /// Protected, so outside code can only use the static instances below or a subclass;
        /// leaving out the second argument makes a command that expects no reply.
        /// </summary>
        protected Command(byte data, byte commandResponse = 0x00)
        {
            Data = data;
            CommandResponse = commandResponse;
        }

        // List of available commands (commands to transmit to device)

        private static List<Command> Commands = new List<Command>();

        /// <summary>
        /// Each entry gives the byte to send, then the response byte that sets ExpectsResponse;
        /// every Set command here passes 0x00 and so expects no reply.
        /// </summary>
        internal static Command Heartbeat = new Command(0x20, 0xA0);
        internal static Command GetMacAddress = new Command(0x20, 0xA0);
        internal static Command GetDeviceStatus = new Command(0x03, 0x83);
        internal static Command GetAuxStatus = new Command(0x40, 0x83);
        internal static Command GetAuxSerial = new Command(0x31, 0xB1);
        internal static Command GetMCUFWVersion = new Command(0x30, 0xB0);
        internal static Command GetAudioDelay = new Command(0x19, 0x19);
        internal static Command SetMuteOff = new Command(0x06, 0x00);
        internal static Command SetMuteOn = new Command(0x06, 0x00);
        internal static Command SetDelay = new Command(0x18, 0x00);
        internal static Command SetInputSelection = new Command(0x0B, 0x00);
        internal static Command SetVolume = new Command(0x0C, 0x00);
        internal static Command SetPowerOff = new Command(0x12, 0x00);
        internal static Command SetPowerOn = new Command(0x13, 0x00);
        internal static Command SetPresetDelete = new Command(0x14, 0x00);
        internal static Command SetPresetLoad = new Command(0x16, 0x00);
        internal static Command SetPresetStore = new Command(0x17, 0x00);
    }

    /// <summary>
    /// Holds a received message as given; the arrays are kept by reference, so later changes the
    /// caller makes to them show through the getters.
    /// </summary>
    public class MessageResponse : MessageBase
    {
        byte command;
        byte[] responseIdentifier;
        byte[] responseData;

        public MessageResponse(byte command, byte[] responseIdentifier, byte[] responseData)
        {
            this.command = command;
            this.responseIdentifier = responseIdentifier;
            this.responseData = responseData;
        }

        public override byte GetCommand()
        {
            return command;
        }

        public override byte[] GetIdentifier()
        {
            return responseIdentifier;
        }

        public byte[] GetResponseData()
        {
            return responseData;
        }
    }

    public abstract class MessageBase
    {
        public abstract byte GetCommand();

        public abstract byte[] GetIdentifier();
    }

    public class MessageRequest : MessageBase
    {
        Command command;
        byte[] responseIdentifier;

        /// <summary>
        /// Recomputed on each read by joining PreBuffer's bytes with Buffer's, so it reflects
        /// whatever has been written to both buffers so far.
        /// </summary>
        public byte[] FullMessage { get => PreBuffer.ToArray().Join(Buffer.ToArray()); }
        public ZENLETIX.SimplSharp.Library.IO.Common.ByteBuffer Buffer { get; }
        public ZENLETIX.SimplSharp.Library.IO.Common.ByteBuffer PreBuffer { get; }
        /// <summary>
        /// Follows the wrapped command, so a request for any Set command reports no response.
        /// </summary>
        public bool HasResponse { get => command.ExpectsResponse; }

        public MessageRequest(Command command, byte[] responseIdentifier)
        {
            this.command = command;
            this.responseIdentifier = responseIdentifier;
            this.Buffer = new ZENLETIX.SimplSharp.Library.IO.Common.ByteBuffer();
            this.PreBuffer = new ZENLETIX.SimplSharp.Library.IO.Common.ByteBuffer();
        }

        public override byte GetCommand()
        {
            // Returns the byte that is sent, not the expected response byte.
            return command.Data;
        }

        public override byte[] GetIdentifier()
        {
            return this.responseIdentifier;
        }
    }
}
