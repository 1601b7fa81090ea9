/*
 * Pairs a built MessageRequest with the component that asked for it. It exposes the message's
 * bytes, command byte, identifier and response flag so replies can be matched to it.
 * DanteEnabledLoudspeakersResponse.IsResponse compares a reply's ResponseID against
 * CommandResponse here.
 */
using EvsaTra.Interfaces;

namespace EvsaTra.Protocol
{
    public class DanteEnabledLoudspeakersRequest
    {
        internal IDanteEnabledLoudspeakersComponent sender;

        // Save for debug/trace purpose
        internal MessageRequest Message;

        internal byte[] MessageBytes { get { return Message.FullMessage; } }

        /// <summary>
        /// Only the Buffer part, which ProtocolUtil fills with the body rather than the PreBuffer
        /// header.
        /// </summary>
        internal byte[] RHMessage { get { return Message.Buffer.ToArray(); } }

        internal byte Command { get { return Message.GetCommand(); } }

        internal byte[] CommandResponse { get { return Message.GetIdentifier(); } }

        internal bool ExpectsResponse { get { return Message.HasResponse; } }

        public DanteEnabledLoudspeakersRequest(IDanteEnabledLoudspeakersComponent sender, MessageRequest message)
        {
            this.sender = sender;
            this.Message = message;
        }
        public DanteEnabledLoudspeakersRequest(IDanteEnabledLoudspeakersProcessor sender, MessageRequest message)
        {
            // Requests from a processor keep a null sender; only the message is stored.
            this.sender = null;
            this.Message = message;
        }

        public bool IsLastInitRequest()
        {
            return Command == 0x30;
        }
    }
}
