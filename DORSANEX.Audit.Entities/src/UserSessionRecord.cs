/*
 * Stores one user session, keyed by its own Id and carrying the session's Guid, the user's id,
 * optional start and end times and a free-form Attributes string.
 */
using System;
using Lanlafen.Orm;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Audit.Entities
{
    [HierarchyRoot]
    public sealed class UserSessionRecord : Entity, IIdContainer
    {
        [Field, Key]
        public long Id { get; set; }

        [Field]
        public Guid SessionId { get; set; }

        [Field]
        public long UserId { get; set; }

        /// <summary>
        /// Nullable, so a record may lack a start or end time.
        /// </summary>
        [Field]
        public DateTimeOffset? StartDate { get; set; }

        [Field]
        public DateTimeOffset? EndDate { get; set; }

        [Field]
        public string Attributes { get; set; }

        public UserSessionRecord(Session session) : base(session)
        {
        }
    }
}
