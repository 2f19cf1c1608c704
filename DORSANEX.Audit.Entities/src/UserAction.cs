/*
 * Stores one entry per user action: the user's id, a timestamp, a reference to the UserActionType
 * entity that names the action, an Arguments string and an integer Result.
 */
using System;
using Lanlafen.Orm;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Audit.Entities
{
    [HierarchyRoot]
    [Index("Date", "Id", "UserId")]
    public sealed class UserAction : Entity, IIdContainer
    {
        [Field, Key]
        public long Id { get; set; }

        [Field]
        public long UserId { get; set; }

        [Field]
        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// Held as a reference to a separate entity rather than as an enum value, unlike ActionType
        /// in the security audit.
        /// </summary>
        [Field]
        public UserActionType UserActionType { get; set; }

        [Field]
        public string Arguments { get; set; }

        [Field]
        public int Result { get; set; }

        public UserAction(Session session) : base(session)
        {
        }
    }
}
