/*
 * Turns machine counter events and periodic flush requests into Add commands for production
 * confirmation records. For each matching equipment it builds calculator data over the shared
 * ProcessingProgramEventState and runs the ordered rule list chosen by the equipment's
 * CounterIncrementType. The rules read and change the cached current and previous production in
 * that state, and each flushed record becomes a command. Order matters: past or unchanged messages
 * stop early, a program change flushes before counting, and counting comes before the discreteness
 * check.
 */
using System.Diagnostics.CodeAnalysis;
using DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;
using DORSANEX.Adapter.Core.EventHandlers.Program;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository.Commands;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public class MachineStatisticsEventHandler : IMessageHandler<MachineStatisticsEventInfo, IEnumerable<IRepositoryCommand>, ProcessingProgramEventState>
    , IMessageHandler<FlushCachedProductionConfirmations, IEnumerable<IRepositoryCommand>, ProcessingProgramEventState>
{
    /// <summary>
    /// The two lists differ only in how the count grows. ByOne adds 1 per changed message, while
    /// ByCounterDifference first handles a counter reset and then adds the counter difference.
    /// </summary>
    private static readonly Dictionary<CounterIncrementType, ICollection<IMachineStatisticsCalculationRule>> rules = new()
    {
        [CounterIncrementType.ByOne] = new List<IMachineStatisticsCalculationRule>
        {
            new AbortIfMessageIsFromPast(),
            new CreateRecordIfWhereAreNoPreviousRecords(),
            new AbortIfCounterHasNotChanged(),
            new FlushCacheIfProgramHasChanged(),
            new UpdateOrCreateCachedRecord(DeltaByOne),
            new FlushCacheIfDiscretnessWasExceeded(),
        },
        [CounterIncrementType.ByCounterDifference] = new List<IMachineStatisticsCalculationRule>
        {
            new AbortIfMessageIsFromPast(),
            new CreateRecordIfWhereAreNoPreviousRecords(),
            new AbortIfCounterHasNotChanged(),
            new FlushCacheIfProgramHasChanged(),
            new FlushCacheOrCreateRecordIfCounterWasReset(),
            new UpdateOrCreateCachedRecord(DeltaByDifference),
            new FlushCacheIfDiscretnessWasExceeded()
        }
    };

    private readonly HostPipelineOptions options;
    private readonly ILogger<MachineStatisticsEventHandler> logger;

    public MachineStatisticsEventHandler(HostPipelineOptions options, ILogger<MachineStatisticsEventHandler> logger)
    {
        this.options = options;
        this.logger = logger;
    }

    private static int DeltaByDifference(FullCalculatorData data)
    {
        // Example: a cached total of 100 and an incoming 103 give 3. A lower incoming value is
        // normally caught by the reset rule before this runs, and Math.Max keeps any remaining
        // case at 0.
        return data.TryGetCurrentOrPreviousProduction(out var currentOrPrevious)
            ? Math.Max(0, data.Info.TotalNumberOfMachinedParts - currentOrPrevious.TotalNumberOfMachinedParts)
            : 0;
    }

    private static int DeltaByOne(FullCalculatorData data) => 1;

    public IReadOnlyCollection<Add<ProductionConfirmRecordDto>> Calculate(MinimalCalculatorData data)
    {
        // Equipment whose CounterIncrementType is missing from the rule table gets a warning and
        // no commands.
        if (!rules.TryGetValue(data.Equipment.CounterIncrementType, out var rule))
        {
            logger.LogWarning($"Unable to process ProductionConfirmRecord for equipment <{data.Equipment.Name}> ({data.Equipment.Id}): unknown {nameof(CounterIncrementType)} ({data.Equipment.CounterIncrementType})");
            return Array.Empty<Add<ProductionConfirmRecordDto>>();
        }

        foreach (var calculator in rule)
        {
            // TryApply returns false for a rule that does not apply or that needs a
            // FullCalculatorData the data is not, so the loop ends only when an applied rule
            // aborts.
            if(calculator.TryApply(data, out var result) && result.IsCalculationAborted)
            {
                break;
            }
        }

        // Holds the Add commands queued by flushes during this run, and is empty when nothing was
        // flushed.
        return data.AccumulatedCommands;
    }

    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    private IRepositoryCommand[] Handle(MachineStatisticsEventInfo message, ProcessingProgramEventState state)
    {
        // An event fans out to every equipment attached to its driver, and each one gets
        // FullCalculatorData built from the message.
        var commands = state.Equipments.GetByDriverId(message.DriverIdentifier)
            .Select(equipment => new FullCalculatorData(equipment, message, state, options.DelayBeforeProgramIsDeterminedAsStopped))
            .SelectMany(Calculate)
            .ToArray();

        return commands;
    }

    private IRepositoryCommand[] Handle(FlushCachedProductionConfirmations flush, ProcessingProgramEventState state)
    {
        // Flush requests revisit every cached production key. They build plain
        // MinimalCalculatorData, so rules typed to FullCalculatorData are skipped and only
        // AbortIfMessageIsFromPast and FlushCacheIfProgramHasChanged can act, with the flush
        // TimeStamp as the current time.
        var commands = state.CurrentProductionConfirmations.Keys
            .Select(x => new MinimalCalculatorData(
                state.Equipments.GetById(x.EquipmentId),
                x.Channel,
                flush.TimeStamp,
                state,
                options.DelayBeforeProgramIsDeterminedAsStopped))
            .SelectMany(Calculate)
            .ToArray();

        return commands;
    }

    public Task<IEnumerable<IRepositoryCommand>> HandleAsync(MachineStatisticsEventInfo message, ProcessingProgramEventState state)
    {
        // Null arguments come back as faulted tasks rather than thrown exceptions.
        if (message == null) return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(message)));
        if (state == null) return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(state)));

        // Events that carry error text produce no commands and leave the cached production
        // untouched.
        if (!string.IsNullOrWhiteSpace(message.Error))
        {
            return Task.FromResult(Enumerable.Empty<IRepositoryCommand>());
        }

        var commands = Handle(message, state);

        return Task.FromResult(commands as IEnumerable<IRepositoryCommand>);
    }

    public Task<IEnumerable<IRepositoryCommand>> HandleAsync(FlushCachedProductionConfirmations message, ProcessingProgramEventState state)
    {
        if (message == null) return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(message)));
        if (state == null) return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(state)));

        var commands = Handle(message, state);

        return Task.FromResult(commands as IEnumerable<IRepositoryCommand>);
    }
}
