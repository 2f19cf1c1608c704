/*
 * Links an equipment id to a program name.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class EquipmentProgramNameDto
{
    public long EquipmentId { get; set; }
    public string ProgramName { get; set; }
}
