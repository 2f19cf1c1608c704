/*
 * Subprogram events enter a transaction named "Subprogram" that this block builds itself. The
 * transaction sends its commands to a broadcast block passed in from outside. Every
 * Add<SubProgramRecordDto> there is unwrapped and sent to a download block keyed by the record's
 * DriverId, whose results go to storeSubProgram. The block's exit is the transaction itself rather
 * than the broadcast.
 */
using System;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventHandlers.SubProgram;
using DORSANEX.Adapter.Dto;

namespace DORSANEX.Adapter.Core.Pipeline;

public class NcSubProgramPipelineBlock : BasePipelineBlock<NCSubProgramEventInfo, IRepositoryCommand>
{
    private readonly TransactionPipelineBlock transaction;
    private readonly IPipelineBlockTarget<NCSubProgramEventInfo> closeOrOpenSubprogramRecord;
    protected override IPipelineBlockTarget<NCSubProgramEventInfo> Entry => closeOrOpenSubprogramRecord;

    protected override IPipelineBlockSource<IRepositoryCommand> Exit => transaction;

    public NcSubProgramPipelineBlock(BroadcastPipelineBlock<IRepositoryCommand> broadcastRepositoryCommands,
        TransactionPipelineBlockFactory transactionFactory, PipelineMessageBlockFactory messageFactory,
        SplittedPilelineBlockFactory splitted,
        IPipelineBlockTarget<DownloadedProgramToStore[]> storeSubProgram, CumulativeQueueBlockOptions options)
    {
        transaction = transactionFactory.Build("Subprogram", options);

        closeOrOpenSubprogramRecord = transaction.AddEntryPoint<NCSubProgramEventInfo, NcSubProgramEventState, NcSubProgramEventHandler>();
        // Each driver id gets a download block named with that id and linked to storeSubProgram.
        var downloadProgram = splitted.Build<SubProgramRecordDto, Guid>("Subprogram: download", x => x.DriverId,
            driverId =>
            {
                var download = messageFactory.ForMessage<SubProgramRecordDto>().WithResult<DownloadedProgramToStore[]>()
                    .Use<DownloadSubProgram>(driverId.ToString(), "Subprogram: download");
                download.LinkTo(storeSubProgram);
                return download;
            });

        transaction.LinkTo(broadcastRepositoryCommands);

        // The filter lets only Add<SubProgramRecordDto> through, which is why the cast in the
        // selector holds. Updates and other commands do not start a download.
        broadcastRepositoryCommands.LinkTo(downloadProgram,
            x => ((Add<SubProgramRecordDto>)x).Dto,
            x => x is Add<SubProgramRecordDto>);
    }
}
