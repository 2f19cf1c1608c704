/*
 * Persistent web notification for one user. It holds the body, the creation time, the viewed state
 * and metadata, and has no link to Message.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain
{
    [HierarchyRoot]
    public class WebNotification : Entity, IIdContainer
    {
        [Field, Key]
        public long Id { get; private set; }
        [Field]
        public long UserId { get; set; }
        [Field]
        public string? Body { get; set; }
        [Field]
        public DateTimeOffset CreateTime { get; set; }
        /// <summary>
        /// Viewed marks whether the user has seen the notification. It is set from the DTO like the
        /// other fields.
        /// </summary>
        [Field]
        public bool Viewed { get; set; }
        [Field]
        public string? Metadata { get; set; }

        public WebNotification(Session session) : base(session)
        {
        }
    }
}
