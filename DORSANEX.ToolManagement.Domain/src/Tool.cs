/*
 * Persistent tool record holding a required name, an optional description and a tool type. Its
 * generated ids, locations and actions are paired sets, each linked back through that entity's own
 * Tool field.
 */
namespace DORSANEX.ToolManagement.Domain;

using DORSANEX.Core.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

[HierarchyRoot]
[Index("Name")]
public class Tool : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field, Version]
    public int VersionId { get; private set; }

    [Field]
    [NotEmptyConstraint]
    public string Name { get; set; }

    [Field]
    public string? Description { get; set; }

    [Field]
    [NotNullConstraint]
    public ToolType ToolType { get; set; }

    [Field]
    [Association(PairTo = nameof(ToolGeneratedId.Tool), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<ToolGeneratedId> GeneratedIds { get; private set; }

    [Field]
    [Association(PairTo = nameof(ToolLocation.Tool), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<ToolLocation> Locations { get; private set; }

    /// <summary>
    /// Unlike the other two sets, actions are declared Deny on owner removal rather than Cascade.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(ToolAction.Tool), OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<ToolAction> Actions { get; private set; }

    /// <summary>
    /// A single location reference, separate from the Locations set and not paired with any
    /// association.
    /// </summary>
    [Field]
    public ToolLocation Location { get; set; }

    public Tool(Session session)
        : base(session)
    {
    }
}
