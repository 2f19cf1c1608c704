/*
 * Machine state events enter a transaction named "Machine state event handler", whose handler
 * produces repository commands. The transaction feeds a broadcast block, which is this block's
 * exit. Equipment state commands whose state type counts as downtime are also passed, unchanged,
 * to a message block handled by CreateOrCloseDowntimeInfo.
 */
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventHandlers.MachineState;
using DORSANEX.Adapter.Dto;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.Pipeline;

public class MachineStatePipelineBlock : BasePipelineBlock<MachineStateEventInfo, IRepositoryCommand>
{
    private readonly BroadcastPipelineBlock<IRepositoryCommand> exit;
    private readonly IPipelineBlockTarget<MachineStateEventInfo> entry;

    public MachineStatePipelineBlock(TransactionPipelineBlockFactory transactionFactory,
        PipelineMessageBlockFactory messageFactory, BroadcastPipelineBlockFactory broadcast,
        CumulativeQueueBlockOptions options)
    {
        var transaction = transactionFactory.Build("Machine state event handler", options);
        entry = transaction.AddEntryPoint<MachineStateEventInfo, MachineStateEventState, MachineStateEventHandler>();
        var createOrCloseDowntime = messageFactory.ForMessage<IRepositoryCommand>()
            .Use<CreateOrCloseDowntimeInfo>();
        exit = broadcast.Build<IRepositoryCommand>("Broadcast machine record updates");
        transaction.LinkTo(exit);
        // The filter pulls the equipment state DTO from one of three command types. Any other
        // command yields null and is not passed on this link. For example, an
        // Add<EquipmentStateDto> whose Type is not a downtime state is skipped.
        exit.LinkTo(createOrCloseDowntime, x =>
        {
            var eir = (x as Add<EquipmentStateDto>)?.Dto ?? (x as CloseEquipmentState)?.Dto ??
                (x as ChangeUndefinedStateIntoSwitchedOff)?.Dto;
            return eir is not null && DowntimeReasonService.IsDowntimeState(eir.Type);
        });
    }

    protected override IPipelineBlockTarget<MachineStateEventInfo> Entry => entry;

    protected override IPipelineBlockSource<IRepositoryCommand> Exit => exit;
}
