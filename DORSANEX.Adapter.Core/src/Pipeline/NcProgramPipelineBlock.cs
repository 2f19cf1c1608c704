/*
 * NC program events enter a shared processing program transaction, and its repository commands go
 * to a broadcast block that is this block's exit. Filtered links fan out from that block. Newly
 * added running record items go to a download keyed by driver, whose results go to storeProgram,
 * and to a cache reload. Records with an operation go to normative production. Finished records
 * without an assessment time wait a set delay and then re-enter the transaction through a second
 * entry point.
 */
using System;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventHandlers.Program;
using DORSANEX.Adapter.Core.EventHandlers.SubProgram;
using DORSANEX.Adapter.Dto;

namespace DORSANEX.Adapter.Core.Pipeline;

public class NcProgramPipelineBlock : BasePipelineBlock<NCProgramEventInfo, IRepositoryCommand>
{
    private readonly BroadcastPipelineBlock<IRepositoryCommand> exit;

    protected override IPipelineBlockSource<IRepositoryCommand> Exit => exit;
    protected override IPipelineBlockTarget<NCProgramEventInfo> Entry { get; }

    public NcProgramPipelineBlock(HostPipelineOptions options, PipelineMessageBlockFactory messageFactory,
        BroadcastPipelineBlockFactory broadcast, TransformPipelineBlockFactory transform,
        SplittedPilelineBlockFactory split, IPipelineBlockTarget<DownloadedProgramToStore[]> storeProgram,
        TransactionPipelineBlock processingProgramTransaction)
    {
        Entry = processingProgramTransaction.AddEntryPoint<NCProgramEventInfo, ProcessingProgramEventState,
            ProcessingProgramEventHandler>();

        // This is a second entry point on the same transaction with the same state type. Records
        // it fills in come back out through the transaction and reach the broadcast exit again.
        var fillAssesmenttimeBlock = processingProgramTransaction
            .AddEntryPoint<ProcessingProgramRecordDto, ProcessingProgramEventState,
                FillAssesmentTime>();

        var normativeProduction = messageFactory.ForMessage<ProcessingProgramRecordDto>()
            .Use<NormativeProduction>();

        var reloadCacheBlock = messageFactory.ForMessage<ProcessingProgramRecordItemDto>()
            .Use<ReloadProcessingProgramRecordCache>();

        // The record is passed on unchanged after the wait. The block name includes the delay, so
        // a 90-second option gives "Await 90 seconds before calculate AssesmentTime".
        var delayBeforeCalculation = transform.Build(
            $"Await {options.DelayBeforeAssessmentTimeCalculation.TotalSeconds} seconds before calculate AssesmentTime",
            async (ProcessingProgramRecordDto x) =>
            {
                await Task.Delay(options.DelayBeforeAssessmentTimeCalculation);
                return x;
            },
            new()
            {
                MaxDegreeOfParallelism = -1
            });

        // Items are keyed by their owning program's DriverId. The callback builds a download block
        // named with that id and links its DownloadedProgramToStore[] results to storeProgram.
        var downloadProgram = split.Build<ProcessingProgramRecordItemDto, Guid>("Program: download",
            x => x.OwningProcessingProgram.DriverId,
            driverId =>
            {
                var download = messageFactory.ForMessage<ProcessingProgramRecordItemDto>()
                    .WithResult<DownloadedProgramToStore[]>()
                    .Use<DownloadProgram>(driverId.ToString(), "Program: download");
                download.LinkTo(storeProgram);
                return download;
            });


        exit = broadcast.Build<IRepositoryCommand>("Broadcast processing program record updates");
        processingProgramTransaction.LinkTo(exit);

        // Only newly added items with Running status trigger a download; the cast in the selector
        // relies on this filter having matched first.
        exit.LinkTo(downloadProgram,
            dto => ((Add<ProcessingProgramRecordItemDto>)dto).Dto,
            x => x is Add<ProcessingProgramRecordItemDto> add
                 && add.Dto?.MachineProgramStatus == MachineProgramStatus.Running);

        // Cache reload uses the same Running filter as the download, so both always run for the
        // same items.
        exit.LinkTo(reloadCacheBlock,
            dto => ((Add<ProcessingProgramRecordItemDto>)dto).Dto,
            x => x is Add<ProcessingProgramRecordItemDto> add
                 && add.Dto?.MachineProgramStatus == MachineProgramStatus.Running);

        // Updates pass only when they have both EndDate and Operation, and adds pass when they
        // have Operation. For example, an update with Operation set but EndDate null is not sent
        // to normative production.
        exit.LinkTo(normativeProduction,
            x => (x as Update<ProcessingProgramRecordDto>)?.Dto ?? (x as Add<ProcessingProgramRecordDto>)?.Dto,
            x => x is Update<ProcessingProgramRecordDto> update
                ? update.Dto.EndDate is not null
                  && update.Dto.Operation is not null
                : x is Add<ProcessingProgramRecordDto> add && add.Dto.Operation is not null);

        // Only finished updates that still lack AssesmentTime are delayed, so an update that
        // already carries an assessment time does not start another round.
        exit.LinkTo(delayBeforeCalculation,
            dto => ((Update<ProcessingProgramRecordDto>)dto).Dto,
            x => x is Update<ProcessingProgramRecordDto> update
                 && update.Dto.EndDate is not null
                 && update.Dto.AssesmentTime is null);

        // Delayed records go back into the transaction, which is how assessment time filling runs
        // after the delay.
        delayBeforeCalculation.LinkTo(fillAssesmenttimeBlock);
    }
}
