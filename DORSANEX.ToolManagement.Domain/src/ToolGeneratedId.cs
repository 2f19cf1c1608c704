/*
 * Stores one identifier string for a tool, indexed by Value. It may link to the ToolIdGenerator
 * that produced it and carries a flag marking it as the default.
 */
namespace DORSANEX.ToolManagement.Domain;

using DORSANEX.Core.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

[HierarchyRoot]
[Index("Value")]
public class ToolGeneratedId : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field, Version]
    public int VersionId { get; private set; }

    [Field]
    [NotNullConstraint]
    public Tool Tool { get; set; }

    /// <summary>
    /// Nullable, and declared Cascade on target removal rather than Clear.
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public ToolIdGenerator? Generator { get; set; }

    [Field]
    [NotNullOrEmptyConstraint]
    public string Value { get; set; }

    [Field]
    public bool IsDefault { get; set; }

    public ToolGeneratedId(Session session)
        : base(session)
    {
    }
}
