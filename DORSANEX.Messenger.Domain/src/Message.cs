/*
 * Persistent message entity that holds the subject, body, source, metadata and creation time, and
 * owns two paired collections: the deliveries made for it and its attachments.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain
{
    [HierarchyRoot] // Наследование - разные типы
    public class Message: Entity, IIdContainer // Основное сообщение, тело, идентификатор
    {
        [Key, Field] // Ключ, идентификатор, поле
        public long Id { get; private set; }

        [Field]
        public String? Subject { get; set; }

        [Field]
        public String? Body { get; set; } // Тело может быть твитом и в 140 символов и статьей

        [Field]
        public String? Source { get; set; }

        [Field]
        public string? Metadata { get; set; }
    
        [Field]
        public DateTimeOffset CreateTime { get; set; }

        /// <summary>
        /// Paired with MessageDelivery.Message, so setting a delivery's Message keeps this set in
        /// step. Removing the message cascades to its deliveries, and removing a delivery clears it
        /// from the set.
        /// </summary>
        [Field, Association(PairTo = nameof(MessageDelivery.Message), OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
        public EntitySet<MessageDelivery>? Deliveries { get; set; }
        /// <summary>
        /// Same pairing rules as Deliveries, on MessageAttachment.Message: attachments are removed
        /// with their message.
        /// </summary>
        [Field, Association(PairTo = nameof(MessageAttachment.Message), OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
        public EntitySet<MessageAttachment>? Attachments { get; set; }

        /// <summary>
        /// Each entity is created inside a session, which the factories supply.
        /// </summary>
        public Message(Session session) : base(session)
        {

        }
    }
}
