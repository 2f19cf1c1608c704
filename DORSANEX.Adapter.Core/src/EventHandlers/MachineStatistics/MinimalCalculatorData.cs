/*
 * Holds the per equipment-channel view that the statistics rules work on: the current time, the
 * resolved processing program, and the cached current and previous production read from the shared
 * ProcessingProgramEventState. Flushing writes back to that shared state and records an Add
 * command. The changes therefore carry over to later events and to other calculator data built on
 * the same state.
 */
using System.Diagnostics.CodeAnalysis;
using DORSANEX.Adapter.Core.EventHandlers.Program;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.Contracts;
using static DORSANEX.Core.Repository.Commands.RepositoryCommands;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public class MinimalCalculatorData
{
    public IReadOnlyCollection<Add<ProductionConfirmRecordDto>> AccumulatedCommands => Commands;
    protected List<Add<ProductionConfirmRecordDto>> Commands { get; init; } = new();

    public EquipmentDto Equipment { get; }
    public DateTimeOffset Now { get; }
    public bool HasPreviousProduction => PreviousProduction != null;

    protected ProductionConfirmRecordDto? CurrentProduction { get; set; }
    protected ProductionConfirmRecordDto? PreviousProduction { get; set; }
    protected ProcessingProgramEventState State { get; init; }
    /// <summary>
    /// Production dictionaries are keyed by equipment Id and channel, while program lookups use the
    /// equipment's DriverId with the same channel.
    /// </summary>
    protected (long EquipmentId, int Channel) RecordKey { get; init; }
    protected ProcessingProgramRecordDto? CurrentProcessingProgram { get; init; }

    public MinimalCalculatorData(EquipmentDto equipment, int channel, DateTimeOffset now, ProcessingProgramEventState state, TimeSpan MAX_STATISTICS_EVENT_DELAY)
    {
        ArgumentNullException.ThrowIfNull(equipment);
        ArgumentNullException.ThrowIfNull(state);

        State = state;
        Equipment = equipment;
        Now = now;

        RecordKey = new(equipment.Id, channel);
        // A current program found on the channel wins even when it is then cleared as completed.
        // Previous programs are consulted only when no current one is registered.
        CurrentProcessingProgram = TryGetProgramFromCurrentlyProcessingProgram(now, MAX_STATISTICS_EVENT_DELAY, out var programFromCurrentlyProcessingProgram)
            ? programFromCurrentlyProcessingProgram
            : GetProgramFromPreviousProgramsIfNotTooLate(now, MAX_STATISTICS_EVENT_DELAY);

        if (state.CurrentProductionConfirmations.TryGetValue(RecordKey, out var currentProduction))
        {
            CurrentProduction = currentProduction;
        }

        if (state.PreviousProductionConfirmations.TryGetValue(RecordKey, out var previousProduction))
        {
            PreviousProduction = previousProduction;
        }
    }

    private bool TryGetProgramFromCurrentlyProcessingProgram(DateTimeOffset now, TimeSpan delayBeforeProgramDeterminedAsClosed, out ProcessingProgramRecordDto? program)
    {
        if(!State.CurrentPrograms.TryGetValue((Equipment.DriverId, RecordKey.Channel), out program))
            return false;
        // A current program counts as closed once its latest item reports Complete and at least
        // the delay has passed. With a 5-minute delay, Complete 6 minutes ago clears it and
        // Complete 2 minutes ago keeps it.
        if (State.CurrentProgramItems.TryGetValue(program, out var cutoff) &&
            cutoff.Peek() is var lastState &&
            lastState.MachineProgramStatus == MachineProgramStatus.Complete &&
            (now - lastState.TimeStamp >= delayBeforeProgramDeterminedAsClosed))
        {
            program = null;
        }

        return true;
    }

    private ProcessingProgramRecordDto? GetProgramFromPreviousProgramsIfNotTooLate(DateTimeOffset now, TimeSpan delayBeforeProgramCountAsClosed)
    {
        // A previous program stays active only while less than the delay has passed since its
        // EndDate.
        if(State.PreviousPrograms.TryGetValue((Equipment.DriverId, RecordKey.Channel), out var program)
            && (now - program.EndDate) is { } sinceEnded
            && sinceEnded >= delayBeforeProgramCountAsClosed)
        {
            program = null;
        }

        return program;
    }

    protected void SetPreviousProduction(ProductionConfirmRecordDto newProduction)
    {
        ArgumentNullException.ThrowIfNull(newProduction);

        // Updates the shared state and the local copy together, so later rules and later events
        // see the same previous production.
        State.PreviousProductionConfirmations[RecordKey] = PreviousProduction = newProduction;
    }

    /// <summary>
    /// Precondition: a current production must exist, otherwise this throws
    /// InvalidOperationException. It moves the record from current to previous in the shared state
    /// and queues an Add command for it.
    /// </summary>
    public void FlushCurrentProduction()
    {
        if (!TryGetCurrentProduction(out var production))
        {
            throw new InvalidOperationException($"Current production for {RecordKey} does not exists");
        }

        State.CurrentProductionConfirmations.Remove(RecordKey);
        CurrentProduction = null;
        SetPreviousProduction(production);
        Commands.Add(Add(production));
    }

    public bool TryGetCurrentOrPreviousProduction([NotNullWhen(true)] out ProductionConfirmRecordDto? production)
        => (production = CurrentProduction ?? PreviousProduction) is not null;

    public bool TryGetCurrentProduction([NotNullWhen(true)] out ProductionConfirmRecordDto? production)
        => (production = CurrentProduction) is not null;

    public bool TryGetCurrentProcessingProgram([NotNullWhen(true)] out ProcessingProgramRecordDto? program) => (program = CurrentProcessingProgram) is not null;
}
