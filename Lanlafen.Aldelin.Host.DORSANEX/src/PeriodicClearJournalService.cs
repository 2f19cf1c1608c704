/*
 * Clears journals by reading every enabled clear-journal setting and turning each one into a
 * cutoff of now minus its days. It passes the type, the cutoff and the optional record cap to the
 * clear service and returns one result per setting.
 */
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Services;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PeriodicClearJournalService(IDateTimeOffsetProvider dateTimeOffsetProvider,
                                         IClearJournalService clearJournalService,
                                         IReadEntityRepository<ClearJournalEntity> repository)
    : IClearEntitiesService
{
   
    public IEnumerable<ClearResult> ClearEntities()
    {
        var results = new List<ClearResult>();

        // ToArray runs the settings query to completion before any clearing starts.
        var config = repository.Get()
                               .Where(x => x.Enabled)
                               .Select(x => new ClearJournalDto(x.Days, x.Type, x.MaxRecordCount))
                               .ToArray();

        // If one Clear call throws, the remaining settings are skipped and no results are
        // returned.
        foreach (var (days, type, maxRecordCount) in config)
        {
            // Example: Days set to 30 gives a cutoff exactly 30 days before the provider's current
            // time.
            var since = dateTimeOffsetProvider.Now.AddDays(-days);
            var result = clearJournalService.Clear(type, since, maxRecordCount);
            results.Add(result);
        }
        return results;
    }

    private readonly record struct ClearJournalDto(int Days, ClearJournalType Type, int? MaxRecordCount);
}
