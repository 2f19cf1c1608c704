/*
 * Stores one security audit entry: the acting user by id and name, a timestamp, the ActionType,
 * the target's ObjectType, id and name, a success flag and a free-form Payload string.
 */
using System;
using Lanlafen.Orm;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Audit.Entities
{
    [HierarchyRoot]
    [Index("Date", "Id", "UserId")]
    public sealed class SecurityAuditAction : Entity, IIdContainer
    {
        [Field, Key]
        public long Id { get; set; }

        [Field]
        public long UserId { get; set; }

        [Field]
        public string UserName { get; set; }

        [Field]
        public DateTimeOffset Date { get; set; }

        [Field]
        public ActionType ActionType { get; set; }

        [Field]
        public ObjectType ObjectType { get; set; }

        [Field]
        public long ObjectId { get; set; }

        [Field]
        public string ObjectName { get; set; }

        /// <summary>
        /// Failed actions are stored as records too, with this flag set to false.
        /// </summary>
        [Field]
        public bool IsSuccess { get; set; }

        [Field]
        public string Payload { get; set; }

        public SecurityAuditAction(Session session) : base(session)
        {
        }
    }
}
