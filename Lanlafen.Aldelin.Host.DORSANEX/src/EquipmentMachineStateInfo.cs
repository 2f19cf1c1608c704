/*
 * Pairs an equipment's id and name with one machine-state event.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentMachineStateInfo
{
    public long Id { get; set; }
        
    public string Name { get; set; }
        
    public MachineStateEventModel MachineStateEvent { get; set; }
}
