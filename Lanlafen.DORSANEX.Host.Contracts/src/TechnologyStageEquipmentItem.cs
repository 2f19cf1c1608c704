/*
 * Polymorphic equipment entries of a technology stage: either a single equipment with a department
 * and group, or a group holding equipment items.
 */
using System.Runtime.Serialization;
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;

namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// JsonInheritanceConverter writes a type discriminator so Newtonsoft.Json can rebuild the right
/// subclass; KnownType lists both subclasses.
/// </summary>
[JsonConverter(typeof (JsonInheritanceConverter))]
[KnownType(typeof(TechnologyStageEquipmentItem))]
[KnownType(typeof(TechnologyStageEquipmentGroupItem))]
public abstract class TechnologyStageEquipmentBaseItem
{
    public long? Id { get; set; }
    public long ObjectKey { get; set; }
    public string Name { get; set; }
}

public class TechnologyStageEquipmentItem : TechnologyStageEquipmentBaseItem
{
    public string Department { get; set; }
    public string Group { get; set; }
}

public class TechnologyStageEquipmentGroupItem : TechnologyStageEquipmentBaseItem
{
    public TechnologyStageEquipmentItem[] Equipments { get; set; }
}
