// One attachment of a message.
namespace Independentsoft.Msg
{
    public class Attachment
    {
        /// <summary>
        /// Data holds the attachment's content bytes; the other properties describe it and stay
        /// null until set.
        /// </summary>
        public byte[] Data { get; set; }
        public string DisplayName { get; set; }
        public string FileName { get; set; }
        public string LongFileName { get; set; }
        public string ContentId { get; set; }
        public string ContentLocation { get; set; }
        public string MimeTag { get; set; }
    }
}
