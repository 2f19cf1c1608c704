/*
 * Adds two entry points to a transaction passed in from outside, both using
 * ProcessingProgramEventState and MachineStatisticsEventHandler. Statistics events come in through
 * the first, which is this block's entry. A background loop started in the constructor sends a
 * flush message, stamped with the current time, to the second. It does this once per
 * DelayBeforeProgramIsDeterminedAsStopped interval until ShutDownAsync cancels the token source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;
using DORSANEX.Adapter.Core.EventHandlers.Program;
using DORSANEX.Core.Services;

namespace DORSANEX.Adapter.Core.Pipeline;

public class MachineStatisticsPipelineBlock : BasePipelineBlock<MachineStatisticsEventInfo>
{
    private readonly IPipelineBlockTarget<MachineStatisticsEventInfo> productionConfirmationByCounter;
    private readonly IPipelineBlockTarget<FlushCachedProductionConfirmations> flushCachedProductionConfirmations;
    private readonly CancellationTokenSource tokenSource;
    private readonly Task flushCachedProductionConfirmationsTask;
    private readonly HostPipelineOptions options;
    private readonly IDateTimeOffsetProvider timeProvider;

    protected override IPipelineBlockTarget<MachineStatisticsEventInfo> Entry => productionConfirmationByCounter;

    public MachineStatisticsPipelineBlock(TransactionPipelineBlock controlProgramTransaction,
        HostPipelineOptions options, IDateTimeOffsetProvider timeProvider)
    {
        this.options = options;
        this.timeProvider = timeProvider;
        productionConfirmationByCounter = controlProgramTransaction
            .AddEntryPoint<MachineStatisticsEventInfo, ProcessingProgramEventState, MachineStatisticsEventHandler>();

        flushCachedProductionConfirmations = controlProgramTransaction
            .AddEntryPoint<FlushCachedProductionConfirmations, ProcessingProgramEventState,
                MachineStatisticsEventHandler>();

        tokenSource = new();
        // The loop starts as soon as the block is built, so its first flush can come one interval
        // after construction.
        flushCachedProductionConfirmationsTask = Task
            .Run(FlushCachedProductionConfirmationsAsync);
    }

    /// <summary>
    /// Cancelling makes the pending Task.Delay throw, which the loop catches before it returns, so
    /// awaiting it through WhenAll does not surface a cancellation.
    /// </summary>
    public override Task ShutDownAsync()
    {
        // Cancel comes before Dispose, so a pending delay is woken and the loop condition sees the
        // cancelled state.
        tokenSource.Cancel();
        tokenSource.Dispose();
        return Task.WhenAll(flushCachedProductionConfirmationsTask, base.ShutDownAsync());
    }

    private async Task FlushCachedProductionConfirmationsAsync()
    {
        //Sending FlushCachedProductionConfirmations message before DelayBeforeProgramIsDeterminedAsStopped passed
        var delay = options.DelayBeforeProgramIsDeterminedAsStopped;
        while (!tokenSource.IsCancellationRequested)
        {
            try
            {
                // Each wait lasts the full interval. With a 10-second option, flushes go out about
                // 10 s, 20 s, 30 s after start, plus the time taken to send.
                await Task.Delay(delay, tokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            // This catches a cancellation that arrives just as the delay finishes normally, so no
            // flush is sent once shutdown has begun.
            if (tokenSource.IsCancellationRequested)
                return;

            // The timestamp is read at send time, not when the wait began.
            flushCachedProductionConfirmations.Send(new (timeProvider.Now));
        }
    }
}
