/*
 * Update command that stamps EndDate with a fixed closing time. The time is also kept in a field
 * so that CloneWithNewDto can apply the same end date to another DTO.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineState;

public class CloseEquipmentState : Update<EquipmentStateDto>
{
    private readonly DateTimeOffset closingTime;

    public CloseEquipmentState(EquipmentStateDto dto, DateTimeOffset closingTime) : base(dto, x => x.EndDate = closingTime)
    {
        this.closingTime = closingTime;
    }

    public override Update<EquipmentStateDto> CloneWithNewDto(EquipmentStateDto dto)
        => new CloseEquipmentState(dto, closingTime);
}
