/*
 * Wraps an equipment state in an update command whose action sets its Type to SwitchedOff. A state
 * that is already Undefined or SwitchedOff passes, and any other type throws
 * ArgumentOutOfRangeException when the action runs.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.Contracts;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineState;

public class ChangeUndefinedStateIntoSwitchedOff : Update<EquipmentStateDto>
{
    private static void ChangeState(EquipmentStateDto existingDto)
    {
        if (existingDto.Type != MachineStateType.Undefined && existingDto.Type != MachineStateType.SwitchedOff)
        {
            throw new ArgumentOutOfRangeException(
                "existingDto.Type",
                existingDto.Type,
                $"State should be in {MachineStateType.Undefined} state");
        }

        existingDto.Type = MachineStateType.SwitchedOff;
    }

    public ChangeUndefinedStateIntoSwitchedOff(EquipmentStateDto existingDto) : base(existingDto, ChangeState)
    {
    }

    /// <summary>
    /// Builds the same state change over a different DTO, so it can be applied to another copy.
    /// </summary>
    public override Update<EquipmentStateDto> CloneWithNewDto(EquipmentStateDto dto)
        => new ChangeUndefinedStateIntoSwitchedOff(dto);
}
