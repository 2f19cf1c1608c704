/*
 * Turns the per-attempt results of program downloads into repository commands, deduplicating
 * program data and error data by hash. Each response is resolved first against an in-memory cache,
 * then against the repository, and only when both miss is a new data or error record added. The
 * resolved record is attached to the download record, which is then added as well. The state
 * factory trims both caches by last use each time it builds or reuses the state.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.SubProgram;

using DORSANEX.Adapter.Core.MessageHandlers.NcSubProgramEvent;
using DORSANEX.Adapter.Dto;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.Services;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX;

public class StoreDownloadedProgramsState
{
    /// <summary>
    /// Wraps a stored record with the time it was last resolved, which drives eviction in the state
    /// factory.
    /// </summary>
    public class DownloadCache<T>
    {
        public DateTimeOffset TimeStamp { get; set; }

        public T Data { get; }

        public DownloadCache(T data)
        {
            Data = data;
        }
    }

    /// <summary>
    /// Keyed by response hash; a hash present here needs no repository lookup or new record.
    /// </summary>
    public Dictionary<ulong, DownloadCache<DownloadProgramDataDto>> DownloadedPrograms { get; } = [];

    public Dictionary<ulong, DownloadCache<DownloadProgramErrorDataDto>> DownloadedErrors { get; } = [];
}

public class StoreDownloadedProgramsStateFactory
    : IMessageHandlerStateFactory<StoreDownloadedProgramsState>
{
    /// <summary>
    /// Per-cache limit, applied to program data and error data separately.
    /// </summary>
    public const int MaxCacheSize = 1000;

    private void CleanOldCache<T>(Dictionary<ulong, StoreDownloadedProgramsState.DownloadCache<T>> cache)
    {
        if (cache.Count <= MaxCacheSize)
        {
            return;
        }

        // Removes the entries with the oldest last-use time. Example: 1003 entries drop the 3
        // oldest, leaving 1000; at 1000 or fewer nothing is removed.
        cache
            .OrderBy(x => x.Value.TimeStamp)
            .Take(cache.Count - MaxCacheSize)
            .Select(x => x.Key)
            .ToList()
            .ForEach(x => cache.Remove(x));
    }

    /// <summary>
    /// Trimming happens only here, so a cache may grow beyond the limit between builds.
    /// </summary>
    public StoreDownloadedProgramsState Build(StoreDownloadedProgramsState? currentState = null)
    {
        currentState ??= new();
        this.CleanOldCache(currentState.DownloadedErrors);
        this.CleanOldCache(currentState.DownloadedPrograms);
        return currentState;
    }
}

public class StoreDownloadedPrograms
    : IMessageHandler<DownloadedProgramToStore[], IEnumerable<IRepositoryCommand>, StoreDownloadedProgramsState>
{
    private readonly IRepository<DownloadProgramDataDto> dataRepository;
    private readonly IRepository<DownloadProgramErrorDataDto> errorRepo;
    private readonly IDateTimeOffsetProvider timeProvider;

    public StoreDownloadedPrograms(
        IRepository<DownloadProgramDataDto> dataRepository,
        IRepository<DownloadProgramErrorDataDto> errorRepo,
        IDateTimeOffsetProvider timeProvider)
    {
        this.dataRepository = dataRepository;
        this.errorRepo = errorRepo;
        this.timeProvider = timeProvider;
    }

    public Task<IEnumerable<IRepositoryCommand>> HandleAsync(DownloadedProgramToStore[] message, StoreDownloadedProgramsState state)
    {
        if (message == null)
        {
            // Invalid arguments return a faulted task rather than throwing synchronously.
            return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(message)));
        }

        if (state == null)
        {
            return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(state)));
        }

        // Commands are produced lazily, so cache updates and property assignments on the targets
        // happen only while the result is enumerated.
        return Task.FromResult<IEnumerable<IRepositoryCommand>>(this.Handle(message, state));
    }

    private IEnumerable<IRepositoryCommand> Handle(DownloadedProgramToStore message, StoreDownloadedProgramsState state)
    {
        var result = message.Target;
        var response = message.Response;

        if (response.IsSuccess)
        {
            // Within one batch, a second response with the same hash hits the cache filled by the
            // first, so only one add is issued per hash.
            if (state.DownloadedPrograms.TryGetValue(response.Hash, out var cachedPrograms) == false)
            {
                // On a cache miss the repository is searched by hash, so data already stored is
                // reused instead of being added again.
                var dataRecord = this.dataRepository
                    .Get()
                    .Where(x => x.Hash == response.Hash)
                    .FirstOrDefault();
                if (dataRecord == null)
                {
                    dataRecord = new DownloadProgramDataDto(response.ProgramData.Data, response.ProgramData.Format, response.Hash);
                    yield return RepositoryCommands.Add(dataRecord);
                }

                cachedPrograms = new StoreDownloadedProgramsState.DownloadCache<DownloadProgramDataDto>(dataRecord);
                state.DownloadedPrograms.Add(dataRecord.Hash, cachedPrograms);
            }

            // Refreshed on every use, including cache hits, so recently used hashes survive
            // trimming.
            cachedPrograms.TimeStamp = this.timeProvider.Now;
            result.ProgramData = cachedPrograms.Data;
        }
        else
        {
            // Failed responses follow the same hash-keyed path, using the error cache and error
            // repository.
            if (state.DownloadedErrors.TryGetValue(response.Hash, out var cachedError) == false)
            {
                var errorRecord = this.errorRepo
                    .Get()
                    .Where(x => x.Hash == response.Hash)
                    .FirstOrDefault();
                if (errorRecord == null)
                {
                    errorRecord = new DownloadProgramErrorDataDto(response.ErrorData, response.Hash);
                    yield return RepositoryCommands.Add(errorRecord);
                }

                cachedError = new StoreDownloadedProgramsState.DownloadCache<DownloadProgramErrorDataDto>(errorRecord);
                state.DownloadedErrors.Add(errorRecord.Hash, cachedError);
            }

            cachedError.TimeStamp = this.timeProvider.Now;
            result.ErrorData = cachedError.Data;
        }

        // The download record is added after its data or error reference is set; a target of any
        // other type gets no add command.
        if (result is DownloadSubProgramRecordDto dsspr)
        {
            yield return RepositoryCommands.Add(dsspr);
        }
        else if (result is DownloadProgramRecordDto dspr)
        {
            yield return RepositoryCommands.Add(dspr);
        }
    }

    private IEnumerable<IRepositoryCommand> Handle(DownloadedProgramToStore[] messages, StoreDownloadedProgramsState state)
    {
        // Messages are processed in order, which lets earlier messages in the batch fill the cache
        // for later ones.
        return messages.SelectMany(m => Handle(m, state));
    }
}
