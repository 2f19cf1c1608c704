/*
 * Tracks which sub-program is currently running on each driver channel and turns sub-program
 * change events into repository add and update commands. On first build, the state factory loads
 * every record still open, closes stale ones and keeps one open record per channel. The handler
 * then compares each event with that in-memory state, closing the previous record at the event
 * time and opening a new one. The state is mutated while the returned commands are enumerated, not
 * when the task completes.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.SubProgram;

using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.EventManager;

public class NcSubProgramEventState
{
    /// <summary>
    /// Open record per (driver, channel); each key has at most one record, which the handler
    /// replaces on every change.
    /// </summary>
    public Dictionary<(Guid driverId, int channel), SubProgramRecordDto> CurrentSubPrograms = [];

    public NcSubProgramEventState(Dictionary<(Guid driverId, int channel), SubProgramRecordDto> ncProgramsCache)
    {
        this.CurrentSubPrograms = ncProgramsCache;
    }
}

public class NcSubProgramEventStateFactory : IMessageHandlerStateFactory<NcSubProgramEventState>
{
    private readonly IRepository<SubProgramRecordDto> repository;

    public NcSubProgramEventStateFactory(IRepository<SubProgramRecordDto> repository)
    {
        this.repository = repository;
    }

    /// <summary>
    /// Keeps only the newest open record per channel and closes the others in a chain. Example:
    /// open starts at 10:00, 10:05 and 10:07 leave 10:07 open, give 10:05 an end of 10:07 and 10:00
    /// an end of 10:05.
    /// </summary>
    private Dictionary<(Guid driverId, int channel), SubProgramRecordDto> GetUnfinished()
    {
        var itemsCollection = new List<SubProgramRecordDto>();
        // The filtered records are materialized before grouping, so the grouping and sorting run
        // in memory.
        var programs = this.repository.Get()
            .Where(x => x.EndDate == null)
            .ToArray()
            .GroupBy(x => (x.DriverId, x.Channel))
            .ToDictionary(x => x.Key, x => x.OrderByDescending(v => v.Start).ToList());

        foreach (var item in programs)
        {
            var endDate = item.Value.First().Start;
            foreach (var innerItem in item.Value.Skip(1).ToArray())
            {
                innerItem.EndDate = endDate;
                item.Value.Remove(innerItem);
                itemsCollection.Add(innerItem);
                endDate = innerItem.Start;
            }
        }

        // Persists the ends set on the older records; with nothing closed, an empty array is
        // passed.
        this.repository.Update(itemsCollection.ToArray());

        // Each list was reduced to its newest element above, so exactly one record remains per
        // key.
        return programs.ToDictionary(x => x.Key, x => x.Value.Single());
    }

    public NcSubProgramEventState Build(NcSubProgramEventState? currentState = null)
    {
        // An existing state is reused as is, so the repository is read and repaired only when no
        // state exists yet.
        return currentState ?? new NcSubProgramEventState(this.GetUnfinished());
    }
}

public class NcSubProgramEventHandler : IMessageHandler<NCSubProgramEventInfo, IEnumerable<IRepositoryCommand>, NcSubProgramEventState>
{
    /// <summary>
    /// The commands come from a lazy iterator, so the state changes below happen only as the caller
    /// enumerates the result.
    /// </summary>
    public Task<IEnumerable<IRepositoryCommand>> HandleAsync(NCSubProgramEventInfo message, NcSubProgramEventState state)
    {
        ArgumentNullException.ThrowIfNull(message);
        ArgumentNullException.ThrowIfNull(state);
        return Task.FromResult(Handle(message, state));
    }

    private IEnumerable<IRepositoryCommand> Handle(NCSubProgramEventInfo message, NcSubProgramEventState state)
    {
        var deviceKey = (message.DriverIdentifier, message.Number);
        // Repeating the same sub-program name on a channel produces no commands and leaves the
        // state untouched.
        var keyExisted = state.CurrentSubPrograms.TryGetValue(deviceKey, out var dto);

        // если уже есть запись, и программа та же, выходим
        if (keyExisted && dto!.SubProgramName == message.SubProgram)
        {
            yield break;
        }

        // если уже есть запись, обновляем ее и убираем из состояния
        if (keyExisted)
        {
            // The previous sub-program ends at the timestamp of the event that replaced it.
            yield return RepositoryCommands.Update(dto!, x => x.EndDate = message.TimeStamp);
            state.CurrentSubPrograms.Remove(deviceKey);
        }

        // если есть подпрограмма, добаляем ее в стейт и добавляем
        if (!string.IsNullOrEmpty(message.SubProgram))
        {
            // An event with an empty or null name only closes the previous record; a non-empty
            // name opens a new one starting at the event time.
            dto = new(message.DriverIdentifier, message.DriverStateIdentifier, message.Number, message.TimeStamp, message.SubProgram);
            state.CurrentSubPrograms[deviceKey] = dto;
            yield return RepositoryCommands.Add(dto);
        }
    }
}
