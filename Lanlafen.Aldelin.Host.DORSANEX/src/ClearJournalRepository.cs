/*
 * Serves the grid of journal-clearing settings together with each journal's live clearing status.
 * Settings are filtered and paged in the database, mapped to view models in memory, and then
 * enriched from the in-memory status dictionaries keyed by journal type.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Notification;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalRepository<TViewDto, TInputDto> : RepositoryBase<ClearJournalEntity, TViewDto, TInputDto>,
    IClearJournalRepository<TViewDto, TInputDto> where TViewDto : class, IIdContainer, IClearJournalViewModel
    where TInputDto : IClearJournalInputModel
{
    private readonly IClearJournalStatusService clearJournalStatusService;

    public GridRequestResult<TViewDto> GetGrid(GridRequestOptions gridRequestOptions, 
        Func<string, string> renamer = null, Func<Enum, string> localizer = null)
    {
        var query = dbContext.Session.Query.All<ClearJournalEntity>();
        // With null grid options, filterOptions stays null, and totalCount stays null too, so the
        // Where below never runs on a null filter.
        var filterOptions = gridRequestOptions?.ToFilterOptions(typeof(ClearJournalEntity), renamer);
        // ToArray runs the query once, so the mapping below works on loaded entities.
        var result = query.Options(filterOptions, localizer).ToArray();
        var outputModels = entityMapper.MapQuery(result.AsQueryable()).ToArray();
        // The count applies only the filter, so it gives the full number of matches rather than
        // the page size.
        int? totalCount = gridRequestOptions?.RequireTotalCount == true
            ? query.Where(filterOptions.Filter).Count()
            : null;

        // A type missing from a dictionary keeps the default value: InProgress false and
        // ClearResult null.
        foreach (var m in outputModels)
        {
            if (clearJournalStatusService.ClearInProgress.TryGetValue(m.Type, out var inProgress))
            {
                m.InProgress = inProgress;
            }
            
            if (clearJournalStatusService.ClearResults.TryGetValue(m.Type, out var clearResult))
            {
                m.ClearResult = clearResult;
            }
        }

        return new GridRequestResult<TViewDto>
        {
            Data = outputModels,
            TotalCount = totalCount
        };
    }

    public ClearJournalRepository(IDatabaseContext dbContext, IEntityFactory<ClearJournalEntity, TInputDto> entityFactory, 
            IMapperBase<ClearJournalEntity, TViewDto> entityMapper, 
            IClearJournalStatusService clearJournalStatusService, INotificationService<TViewDto> notificationService) 
        : base(dbContext, entityFactory, entityMapper, notificationService)
    {
        this.clearJournalStatusService = clearJournalStatusService;
    }
}
