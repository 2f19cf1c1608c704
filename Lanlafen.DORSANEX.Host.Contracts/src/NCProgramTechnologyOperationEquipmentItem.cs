/*
 * Row pairing an equipment or an equipment group with an optional program key, a program name and
 * a version number. Equipments lists nested equipment items.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class NCProgramTechnologyOperationEquipmentItem
{
    public long Id { get; set; }
    public long? EquipmentId { get; set; }
    public bool IsGroup { get; set; }
    public string Name { get; set; }
    public string Department { get; set; }
    public string Group { get; set; }
    public long? ProgramKey { get; set; }
    public string ProgramName { get; set; }
    public int VersionNumber { get; set; }
    public TechnologyStageEquipmentItem[] Equipments { get; set; }
}
