/*
 * Persisted entity with a key field, a version field and an editable Inherit flag.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IInheritAvailableToTheGroup : IEntity
{
    [Field, Key] long Id { get; }

    [Field, Version] int VersionId { get; }

    [Field]
    bool Inherit { get; set; }
}
