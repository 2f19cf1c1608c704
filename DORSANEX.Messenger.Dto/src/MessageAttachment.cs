using DORSANEX.Core.Contracts;

namespace DORSANEX.Messenger.Dto
{
    /// <summary>
    /// A file stored with a message; MediaType is the content type of Data.
    /// </summary>
    public class MessageAttachment : IIdContainer
    {
        public long Id { get; set; }
        public long MessageId { get; set; }
        public string? FileName { get; set; }
        public string? MediaType { get; set; }
        public byte[]? Data { get; set; }
    }
}
