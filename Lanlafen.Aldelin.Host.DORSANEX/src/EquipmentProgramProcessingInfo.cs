/*
 * Pairs an equipment's id and name with a single processing-program event.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentProgramProcessingInfo
{
    public long Id { get; set; }
        
    public string Name { get; set; }
        
    public ProcessingProgramEventModel ProcessingProgramEvent { get; set; }
}
