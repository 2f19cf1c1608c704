/*
 * Carries one equipment's machine state with its timestamp; all three properties must be set in
 * the object initializer.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class CurrentEquipmentStateDto
{
    public required long EquipmentId { get; set; }
    public required MachineStateType State { get; set; }
    public required DateTimeOffset Timestamp { get; set; }
}
