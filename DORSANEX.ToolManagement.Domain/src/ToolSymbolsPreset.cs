/*
 * Named collection of ToolSymbol items whose Name index is unique. The PresetItems set pairs with
 * each symbol's Preset field.
 */
namespace DORSANEX.ToolManagement.Domain;

using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

[HierarchyRoot]
[Index("Name", Unique = true)]
public class ToolSymbolsPreset : Entity, IPreset, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field, Version]
    public int VersionId { get; private set; }

    [Field]
    public string Name { get; set; }

    /// <summary>
    /// Declared Cascade on owner removal; unlike Tool's sets, this setter is public.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(ToolSymbol.Preset), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<ToolSymbol> PresetItems { get; set; }

    public ToolSymbolsPreset(Session session)
        : base(session)
    {
    }
}
