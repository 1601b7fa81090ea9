// One recipient of a message.
namespace Independentsoft.Msg
{
    public class Recipient
    {
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
        public string AddressType { get; set; }
        public byte[] EntryId { get; set; }
        /// <summary>
        /// Defaults to 0, which names no RecipientType member, so a new Recipient is neither To, Cc
        /// nor Bcc until set.
        /// </summary>
        public RecipientType RecipientType { get; set; }
    }
}
