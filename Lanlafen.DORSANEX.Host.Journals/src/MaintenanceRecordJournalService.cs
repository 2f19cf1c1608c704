/*
 * Serves maintenance records to the journal grid without the shared journal base class. It first
 * resolves which work center ids to query. It then builds one query that keeps records of those
 * centers inside the time window and projects each record into a flat row with its work center,
 * profile, rule, rule version and optional job. Finally the grid options filter, sort and page
 * that query.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MaintenanceRecordJournalService : IBaseJournalService<MaintenanceRecordViewModel>
{
    private readonly IDatabaseContext dbContext;
    private readonly IEquipmentDataService equipmentDataService;

    #region private methods

    /// <summary>
    /// A null or empty id array means no selection, so every available work center is taken;
    /// otherwise the given ids are passed to the equipment service.
    /// </summary>
    private long[] GetWorkCenterIds(long[] workCenterIds)
    {
        return ((workCenterIds is null || workCenterIds.Length == 0
                ? equipmentDataService.GetAvailableEquipments<EquipmentThinModel>()
                : equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
            )
            .Select(workCenter => workCenter.Id))
            .ToArray();
    }

    #endregion

    public GridRequestResult<MaintenanceRecordViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenterIds = GetWorkCenterIds(filter.ItemIds);

        // Records of the available work centers whose time stamp lies within the inclusive range.
        var dbQueryable = dbContext.Session.Query.All<MaintenanceRecord>()
            .Where(r => r.Timestamp >= filter.DateTimeFrom && r.Timestamp <= filter.DateTimeUntil)
            .Where(r => workCenterIds.Contains(r.WorkCenter.Id))
            .Select(r => new MaintenanceRecordViewModel
            {
                Id = r.Id,
                Timestamp = r.Timestamp,
                WorkCenter = new IdNameModel { Id = r.WorkCenter.Id, Name = r.WorkCenter.Name },
                Profile = new IdNameModel { Id = r.MaintenanceRuleVersion.MaintenanceRule.MaintenanceProfile.Id, Name = r.MaintenanceRuleVersion.MaintenanceRule.MaintenanceProfile.Name },
                Rule = new IdNameModel { Id = r.MaintenanceRuleVersion.MaintenanceRule.Id, Name = r.MaintenanceRuleVersion.MaintenanceRule.Name },
                RuleVersion = new IdNameModel { Id = r.MaintenanceRuleVersion.Id, Name = r.MaintenanceRuleVersion.Name },
                MaintenanceJob = r.MaintenanceJob != null ? new IdNameModel { Id = r.MaintenanceJob.Id, Name = r.MaintenanceJob.Name } : null
            });

        // Grid filters, sorting and paging are written against the row's property names.
        var filterValue = filter.GridOptions?.ToFilterOptions(typeof(MaintenanceRecordViewModel));
        // The count applies only the grid filter, not paging, so it reports all matching rows
        // across pages. It stays null when no total is requested or when there are no grid
        // options.
        int? modelCount = filter.GridOptions?.RequireTotalCount is true
            ? dbQueryable.Where(filterValue.Filter).Count()
            : null;

        return new GridRequestResult<MaintenanceRecordViewModel>
        {
            Data = dbQueryable.Options(filterValue).ToArray(),
            TotalCount = modelCount
        };
    }

    #region Constructors

    public MaintenanceRecordJournalService(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
    {
        this.dbContext = dbContext;
        this.equipmentDataService = equipmentDataService;
    }

    #endregion
}
