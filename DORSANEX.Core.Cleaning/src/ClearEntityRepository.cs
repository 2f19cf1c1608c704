/*
 * Reads cleaning settings for a grid and adds live status to each row. Settings are filtered and
 * paged by the query, mapped to view models, and then given the running flag and last result from
 * the status service. Entity names become localized display names only after that lookup.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Notification;

namespace DORSANEX.Core.Cleaning;

public class ClearEntityRepository : RepositoryBase<ClearSetting, ClearSettingViewModel, ClearSettingInputModel>,
    IClearSettingRepository
{
    private readonly ICleaningStatusService cleaningStatusService;
    private readonly IServiceCleaner serviceCleaner;

    public GridRequestResult<ClearSettingViewModel> GetGrid(GridRequestOptions gridRequestOptions, Func<string, string> renamer = null,
        Func<Enum, string>? localizer = null)
    {
        var query = dbContext.Session.Query.All<ClearSetting>();
        var filter = gridRequestOptions?.ToFilterOptions(typeof(ClearSetting), renamer);
        var queryPagingFiltered = query.Options(filter, localizer).ToArray();

        var data = entityMapper.MapQuery(queryPagingFiltered.AsQueryable()).ToArray();
        // The count applies the filter to the unpaged query, so it covers all matching rows rather
        // than one page. It stays null unless the caller asks for it.
        var total = gridRequestOptions?.RequireTotalCount == true ? query.Where(filter.Filter).Count() : (int?)default;

        foreach (var clearSettingViewModel in data)
        {
            if (this.cleaningStatusService.IsClearInProgress(clearSettingViewModel.EntityName))
            {
                clearSettingViewModel.InProgress = true;
            }

            clearSettingViewModel.ClearResult = cleaningStatusService.GetClearResult(clearSettingViewModel.EntityName);
        }

        // This loop must run after the status loop. Status is keyed by the stored entity name, so
        // replacing it with the localized name first would make the lookups miss.
        foreach (var clearSettingViewModel in data)
        {
            clearSettingViewModel.EntityName = serviceCleaner.GetLocalizedName(clearSettingViewModel.EntityName);
        }

        return new GridRequestResult<ClearSettingViewModel>
        {
            Data = data,
            TotalCount = total
        };
    }

    public ClearEntityRepository(IEntityFactory<ClearSetting, ClearSettingInputModel> entityFactory,
        IDatabaseContext dbContext,
        IMapperBase<ClearSetting, ClearSettingViewModel> entityMapper,
        ICleaningStatusService clearJournalStatusService,
        INotificationService<ClearSettingViewModel>? notificationService,
        IServiceCleaner serviceCleaner)
        : base(dbContext, entityFactory, entityMapper, notificationService)
    {
        this.cleaningStatusService = clearJournalStatusService;
        this.serviceCleaner = serviceCleaner;
    }
}
