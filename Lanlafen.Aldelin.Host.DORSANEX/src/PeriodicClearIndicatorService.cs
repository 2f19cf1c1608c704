/*
 * Finds indicators that log to the file system and have a positive day limit, then asks the
 * indicator clear service to clean each one's folder under the configured log folder. The class
 * implements IClearEntitiesService, so it can serve as T of ClearEntitiesService. If one indicator
 * fails, the error is logged and recorded as a failed ClearResult, and the loop goes on with the
 * rest.
 */
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Класс для периодического запуска очистки по индикаторам
/// </summary>
public class PeriodicClearIndicatorService : IClearEntitiesService
{
    private readonly ILogger<PeriodicClearIndicatorService> logger;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly DorsanexSettings dorsanexSettings;
    private readonly IClearIndicatorService clearIndicatorService;
    private readonly IReadEntityRepository<Indicator> repository;
    
    public IEnumerable<ClearResult> ClearEntities()
    {
        var result = new List<ClearResult>();

        // HasFlag also matches store types that combine several flags. Indicators with a zero or
        // negative limit are skipped, and ToArray loads the whole list before any file work
        // begins.
        var queryResult = repository.Get()
            .Where(i => i.StoreType.HasFlag(IndicatorStoreType.LogToFileSystem) && i.FileStoreDaysLimit > 0)
            .Select(indicator => new ClearIndicatorDto(indicator.Id, indicator.FileStoreDaysLimit))
            .ToArray();
        string parentDirectory = dorsanexSettings.IndicatorLogFolder.Value;

        foreach (var (indicatorId, days) in queryResult)
        {
            // Created outside the try so the catch can name the indicator.
            string idString = indicatorId.ToString();
            try
            {
                // Each indicator has its own folder named by its id; for example, folder /logs and
                // id 42 give /logs/42.
                var filepath = Path.Combine(parentDirectory, indicatorId.ToString());

                var clearResult = clearIndicatorService.Clear(filepath, days);
                result.Add(clearResult);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Could not clear indicator {name}", idString);
                result.Add(new ClearResult
                {
                    Name = idString,
                    IsSuccess = false,
                    Message = e.Message,
                    Timestamp = dateTimeOffsetProvider.Now,
                });
            }
        }

        return result;
    }

    public PeriodicClearIndicatorService(ILogger<PeriodicClearIndicatorService> logger, IDateTimeOffsetProvider dateTimeOffsetProvider, DorsanexSettings dorsanexSettings, IClearIndicatorService clearIndicatorService, IReadEntityRepository<Indicator> repository)
    {
        this.logger = logger;
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        this.dorsanexSettings = dorsanexSettings;
        this.clearIndicatorService = clearIndicatorService;
        this.repository = repository;
    }

    /// <summary>
    /// Dto для очистки файловых данных индикаторов, где: <br/>
    /// IndicatorId - идентификатор индикатора <br/>
    /// Days - дни хранения данных
    /// </summary>
    readonly record struct ClearIndicatorDto(long IndicatorId, long Days);
}
