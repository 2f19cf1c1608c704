/*
 * Reacts to repository commands on equipment states by creating or closing downtime records
 * through the downtime service. Added states and Undefined-to-SwitchedOff changes create a
 * downtime only when the resulting type counts as a downtime state. Closing a state closes its
 * downtime at the state's end date, and any other command throws.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineState;

public class CreateOrCloseDowntimeInfo : IMessageHandler<IRepositoryCommand>
{
    private readonly IDowntimeInfoService downtimeInfoService;
    private readonly IRepository<DowntimeInfo> repository;

    private void CreateDowntime(EquipmentStateDto dto)
    {
        if (DowntimeReasonService.IsDowntimeState(dto.Type))
        {
            downtimeInfoService.Create(dto.Id);
        }
    }

    public async Task HandleAsync(IRepositoryCommand message)
    {
        switch(message)
        {
            case Add<EquipmentStateDto> added:
                CreateDowntime(added.Dto);
                break;

            case ChangeUndefinedStateIntoSwitchedOff changed:
                // The changed state may already have a downtime from an earlier pass. Checking the
                // repository by the command's record Id keeps a second downtime from being
                // created.
                if(await DowntimeAlreadyExistsForEquipmentStateAsync(changed.Id))
                {
                    break;
                }
                CreateDowntime(changed.Dto);
                break;

            case CloseEquipmentState closed:
                // EndDate is read with the null-forgiving operator, so the closing command's
                // action must already have set it.
                await downtimeInfoService.CloseAsync(closed.Dto.Id, closed.Dto.EndDate!.Value);
                break;

            default:
                throw new InvalidOperationException($"Unsupported command for creation of downtime info: {message}");
        }
    }

    private Task<bool> DowntimeAlreadyExistsForEquipmentStateAsync(long equipmentRecordState)
    {
        return repository.Get().Where(x => x.Record.Id == equipmentRecordState).AnyAsync();
    }

    public CreateOrCloseDowntimeInfo(IDowntimeInfoService downtimeInfoService, IRepository<DowntimeInfo> repository)
    {
        this.downtimeInfoService = downtimeInfoService;
        this.repository = repository;
    }
}
