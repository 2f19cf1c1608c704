/*
 * One symbol entry with a type string and an optional system name. It belongs to a
 * ToolSymbolsPreset whose PresetItems set pairs with this Preset field.
 */
namespace DORSANEX.ToolManagement.Domain;

using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

[HierarchyRoot]
public class ToolSymbol : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field, Version]
    public int VersionId { get; private set; }

    [Field]
    public string Symbol { get; set; }

    [Field]
    public string? SystemName { get; set; }

    [Field]
    public string Type { get; set; }

    [Field]
    public ToolSymbolsPreset Preset { get; set; }

    public ToolSymbol(Session session)
        : base(session)
    {
    }
}
