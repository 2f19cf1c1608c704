using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Interface describes of availability entities for groups
    /// </summary>
    [EntityInterface]
    public interface IAvailableToTheGroup : IEntity
    {
        [Key, Field] long Id { get; }
        /// <summary>
        /// Version field used by the ORM for optimistic concurrency checks on the entity.
        /// </summary>
        [Field, Version] int VersionId { get; }
        /// <summary>
        /// Removing either the owner or a group only removes the links between them.
        /// </summary>
        [Field, Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        EntitySet<Group> Groups { get; set; }

        /// <summary>
        /// When set, the entity counts as available regardless of the Groups content.
        /// </summary>
        [Field]
        bool AvailableToAll { get; set; }
    }
}
