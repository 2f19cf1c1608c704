/*
 * Identifies the equipment, the program source id and the source kind for an upload.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class UploadProgramDto
{
    public long EquipmentId { get; set; }
    public long ProgramSourceId { get; set; }
    public ControlProgramSource ControlProgramSource { get; set; }
}
