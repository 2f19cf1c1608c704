/*
 * Lookup entity naming one kind of user action; the unique index on Name allows one row per name,
 * and the constraint rejects a null or empty Name.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Audit.Entities
{
    [HierarchyRoot]
    [Index("Name", Unique = true)]
    public class UserActionType : Entity, IIdContainer
    {
        [Key, Field]
        public long Id { get; set; }

        [Field, NotNullOrEmptyConstraint]
        public string Name { get; set; }

        public UserActionType(Session session, string name) : base(session)
        {
            Name = name;
        }

        public UserActionType(Session session) : base(session)
        {
        }
    }
}
