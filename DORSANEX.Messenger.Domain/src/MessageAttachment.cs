/*
 * File attached to a Message, stored as a file name, a media type and raw bytes. Its Message
 * reference is the paired side of Message.Attachments.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain
{
    [HierarchyRoot]
    public class MessageAttachment : Entity, IIdContainer
    {
        [Field, Key]
        public long Id { get; private set; }

        [Field]
        public Message? Message { get; set; }

        [Field]
        public string? FileName { get; set; }

        /// <summary>
        /// A length of Int32.MaxValue lets the stored byte array be as large as the field allows.
        /// </summary>
        [Field(Length = Int32.MaxValue)]
        public byte[]? Data { get; set; }

        [Field]
        public string? MediaType { get; set; }

        public MessageAttachment(Session session) : base(session)
        {
        }
    }
}
