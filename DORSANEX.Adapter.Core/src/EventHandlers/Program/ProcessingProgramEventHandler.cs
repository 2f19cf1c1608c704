/*
 * Turns NC program events from a machine driver into repository commands that record each program
 * run and its status history, keeping open and closed runs in a ProcessingProgramEventState passed
 * in with every message. HandleAsync checks its arguments and returns the lazy sequence from
 * Handle, so the state changes only as the caller enumerates it. Handle finds the open run for the
 * driver and channel number, pushes a status item, closes the run on an end or Undefined status or
 * on a change of main program, and adds elapsed time through UpdateMachineTime. A new run opens
 * only for a non-empty main program with a recommence status, and Classify then links it to
 * versions for the driver's equipment.
 */
using System.Linq;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.DORSANEX;
using DORSANEX.Core.Pipeline.Messages;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Adapter.Core.EventHandlers.Program;

public class ProcessingProgramEventHandler : IMessageHandler<NCProgramEventInfo, IEnumerable<IRepositoryCommand>, ProcessingProgramEventState>
{
    private readonly ISystemSessionExecutor sessionExecutor;
    /// <summary>
    /// Supplies the suitable product, technology and control program matches that Classify looks
    /// up.
    /// </summary>
    private readonly ISuitableProductProgramTechnologyCache processingProgramEventUtil;

    /// <summary>
    /// Builds the update that adds the time since the previous status item to the record's totals.
    /// For example, a previous item at 10:00:00 and a current time stamp of 10:05:00 add five
    /// minutes to TotalTime, and also to MachineTime when the previous status is a recommence
    /// status; with no previous item, or a current time stamp earlier than the previous one,
    /// nothing is added.
    /// </summary>
    private Update<ProcessingProgramRecordDto> UpdateMachineTime(
        ProcessingProgramRecordDto currentRecord,
        ProcessingProgramRecordItemDto? previousItem,
        DateTimeOffset currentTimeStamp,
        MachineProgramStatus currentStatus)
    {
        var timeStampDifference = previousItem == null ? TimeSpan.Zero : (currentTimeStamp - previousItem.TimeStamp);
        timeStampDifference = timeStampDifference > TimeSpan.Zero ? timeStampDifference : TimeSpan.Zero;
        var isPreviousStateWasWorking = previousItem != null &&
                                        EventLogBaseStatusHelper.MachineProgramRecommenceStatuses.Contains(
                                            previousItem.MachineProgramStatus);

        // Sums start from the record's values before the update, with missing times counted as
        // zero.
        var currentTotalTime = (currentRecord.TotalTime ?? TimeSpan.Zero) + timeStampDifference;
        var currentMachineTime = (currentRecord.MachineTime ?? TimeSpan.Zero) + timeStampDifference;
        return RepositoryCommands.Update(currentRecord, x =>
        {
            x.TotalTime = currentTotalTime;
            if (isPreviousStateWasWorking)
            {
                x.MachineTime = currentMachineTime; 
            }
        });
    }

    /// <summary>
    /// Moves the open record into PreviousPrograms, replacing any run closed earlier on the same
    /// key, and removes it from CurrentPrograms; the key must be present or the indexer throws.
    /// </summary>
    private void CompleteProgram(ProcessingProgramEventState state, (Guid driver, int number) key)
    {
        state.PreviousPrograms[key] = state.CurrentPrograms[key];
        state.CurrentPrograms.Remove(key);
    }

    private IEnumerable<IRepositoryCommand> Handle(
        NCProgramEventInfo message,
        ProcessingProgramEventState state)
    {
        // Runs are tracked per driver and channel number, so each channel holds at most one open
        // program.
        var key = (driver: message.DriverIdentifier, number: message.Number);
        if (state.CurrentPrograms.TryGetValue(key, out var record))
        {
            // The top of the stack is the run's latest status; stacks created by Handle start with
            // one item, so Peek has a value.
            var machineProgramItem = state.CurrentProgramItems[record].Peek();
            // A repeated event with the same program and the same status produces no commands.
            if (record.MainProgram == message.MainProgram && machineProgramItem.MachineProgramStatus == message.Status)
            {
                yield break;
            }

            if (record.MainProgram == message.MainProgram)
            {
                var newItem = new ProcessingProgramRecordItemDto(message.TimeStamp, message.Status, record);
                state.CurrentProgramItems[record].Push(newItem);
                yield return RepositoryCommands.Add(newItem);

                // Undefined or an end status closes the program, but machine time is still updated
                // below for the interval that just ended.
                if (message.Status == MachineProgramStatus.Undefined ||
                    EventLogBaseStatusHelper.MachineProgramEndStatuses.Contains(message.Status))
                {
                    yield return RepositoryCommands.Update(record, x =>
                    {
                        x.EndDate = message.TimeStamp;
                        x.FinalStatus = newItem.MachineProgramStatus;
                    });
                    CompleteProgram(state, key);
                    
                }

                // The interval runs from the previous top item to this event, so it is counted as
                // machine time according to the status that was in force during it.
                yield return UpdateMachineTime(record, machineProgramItem, newItem.TimeStamp,
                    newItem.MachineProgramStatus);

                yield break;
            }
            else
            {
                // A different program on the channel closes the running one with status Undefined;
                // execution then falls through so the new program can be opened.
                var newItem = new ProcessingProgramRecordItemDto(message.TimeStamp, MachineProgramStatus.Undefined, record);
                state.CurrentProgramItems[record].Push(newItem);
                yield return RepositoryCommands.Add(newItem);
                yield return RepositoryCommands.Update(record, x =>
                {
                    x.EndDate = newItem.TimeStamp;
                    x.FinalStatus = newItem.MachineProgramStatus;
                });
                
                CompleteProgram(state, key);
                // The old run is credited with its time up to the switch before the new program is
                // handled below.
                yield return UpdateMachineTime(record, machineProgramItem, newItem.TimeStamp,
                    newItem.MachineProgramStatus);
            }
        }

        // Reached when no run was open or after a run was closed by a program switch; an empty
        // main program opens nothing.
        if (string.IsNullOrEmpty(message.MainProgram))
        {
            yield break;
        }

        // Only a recommence status opens a run; any other status on an idle channel is ignored.
        if (EventLogBaseStatusHelper.MachineProgramRecommenceStatuses.Contains(message.Status))
        {
            record = new ProcessingProgramRecordDto(message.DriverIdentifier, message.DriverStateIdentifier, message.Number, message.TimeStamp, message.MainProgram);
            state.CurrentPrograms.Add(key, record);
            yield return RepositoryCommands.Add(record);

            // Only the first equipment registered for the driver is used; with none, Classify
            // returns no commands.
            foreach (var command in Classify(record, state.Equipments.GetByDriverId(key.driver).FirstOrDefault()))
            {
                yield return command;
            }

            var newRecordItem = new ProcessingProgramRecordItemDto(message.TimeStamp, message.Status, record);
            // The new run's stack starts with its first item, which later events peek at as the
            // previous status.
            state.CurrentProgramItems.Add(record, new Stack<ProcessingProgramRecordItemDto>(new []{newRecordItem}));
            yield return RepositoryCommands.Add(newRecordItem);
        }
    }

    /// <summary>
    /// Returns null without a query when the id is missing, otherwise the entity loaded by that id,
    /// or null if none exists.
    /// </summary>
    private T? SingleIfIdNotNull<T>(long? key)
        where T: DORSANEXDomainObject
    {
        if (!key.HasValue)
        {
            return null;
        }

        return Query.SingleOrDefault<T>(key.Value);
    }

    /// <summary>
    /// Inside a system session, matches the new run to versions when the equipment parses NC data
    /// as product versions. Each id from the main match is loaded to confirm it exists, and only
    /// the ones found are set on the record; every distinct control program version id in the full
    /// match list becomes its own suitable-version record. The update command is added even when no
    /// reference was found.
    /// </summary>
    private IEnumerable<IRepositoryCommand> Classify(ProcessingProgramRecordDto record, EquipmentDto? equipment)
    {
        if (equipment == null)
        {
            return Array.Empty<IRepositoryCommand>();
        }
        
        return sessionExecutor.Execute(() =>
        {
            var result = new List<IRepositoryCommand>();
            if (equipment != null && equipment.ParseNcDataType == ParseNcDataType.ProductVersion)
            {
                var info = processingProgramEventUtil.GetSuitableProductAndControlProgramInfos(equipment.Id, record.Channel, record.MainProgram, record.Start);
                var technologyVersion = SingleIfIdNotNull<TechnologyVersion>(info?.Main.TechnologyVersion?.Id)?.Id;
                var programVersion = SingleIfIdNotNull<VersionOfControlProgram>(info?.Main.VersionOfControlProgram?.VersionId)?.Id;
                var productVersion = SingleIfIdNotNull<ProductVersion>(info?.Main.ProductVersion?.Id)?.Id;
                var operation = SingleIfIdNotNull<TechnologyOperation>(info?.Main.Operation?.Id)?.Id;
                // The Select steps after ToArray are lazy, so the Add commands are built when
                // AddRange enumerates them inside the session; without match info the query is
                // null and nothing is added.
                var suitableVersionOfControlPrograms = info?.All
                    .Select(x => x.VersionOfControlProgram.VersionId)
                    .Distinct()
                    .ToArray()
                    .Select(versionId => new VersionOfControlProgramDto(versionId))
                    .Select(version => new SuitableVersionOfControlProgramDto(version, record))
                    .Select(suitableVersion => RepositoryCommands.Add(suitableVersion));
                if (suitableVersionOfControlPrograms != null)
                {
                    result.AddRange(suitableVersionOfControlPrograms);
                }
                var update = RepositoryCommands.Update(record, x =>
                {
                    if (technologyVersion.HasValue)
                    {
                        x.TechnologyVersion = new EntityReference(technologyVersion.Value);
                    }

                    if (programVersion.HasValue)
                    {
                        x.ProgramVersion = new EntityReference(programVersion.Value);
                    }

                    if (productVersion.HasValue)
                    {
                        x.ProductVersion = new EntityReference(productVersion.Value);
                    }

                    if (operation.HasValue)
                    {
                        x.Operation = new EntityReference(operation.Value);
                    }
                });
                result.Add(update);
            }

            return result;
        });
    }

    /// <summary>
    /// Null arguments give a faulted task instead of a thrown exception; otherwise the iterator is
    /// returned unstarted, and each enumeration runs Handle again against the same state.
    /// </summary>
    public Task<IEnumerable<IRepositoryCommand>> HandleAsync(NCProgramEventInfo message, ProcessingProgramEventState state)
    {
        if (message == null)
        {
            return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(message)));
        }

        if (state == null)
        {
            return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(state)));
        }

        var result = Handle(message, state);
        return Task.FromResult(result);
    }

    public ProcessingProgramEventHandler(ISystemSessionExecutor sessionExecutor, ISuitableProductProgramTechnologyCache processingProgramEventUtil)
    {
        this.sessionExecutor = sessionExecutor;
        this.processingProgramEventUtil = processingProgramEventUtil;
    }
}
