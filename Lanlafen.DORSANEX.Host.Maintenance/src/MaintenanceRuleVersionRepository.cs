/*
 * Implements the rule version repository on top of GridDtoRepository, which supplies the database
 * context, entity mapper and grid support. The work-center grid builds a query of active versions
 * whose rule's profile lists that work center. It then applies the grid options, loads the
 * matching entities and maps them to view models. Activate and Deactivate load one version by id
 * and change its status.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Notification;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public class MaintenanceRuleVersionRepository
        : GridDtoRepository<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel, MaintenanceRuleVersionInputModel>, IMaintenanceRuleVersionRepository
    {
        public GridRequestResult<MaintenanceRuleVersionViewModel> GetActiveRulesForWorkCenterGrid(
            long workCenterId,
            GridRequestOptions gridRequestOptions,
            Func<string, string> renamer = null,
            Func<Enum, string> localizer = null)
        {
            var query = ActiveRulesForWorkCenter(workCenterId);

            // The renamer maps grid field names onto MaintenanceRuleVersion members before
            // filtering.
            var filterOptions = gridRequestOptions.ToFilterOptions(typeof(MaintenanceRuleVersion), renamer);

            // ToArray runs the query against the entities first, so the mapper works on results
            // already in memory through AsQueryable.
            var entityResults = DynamicLinqService.Options(query, filterOptions, localizer).ToArray();
            var mappedResults = entityMapper.MapQuery(entityResults.AsQueryable()).ToArray();

            return new GridRequestResult<MaintenanceRuleVersionViewModel>
            {
                Data = mappedResults,
                TotalCount = gridRequestOptions?.RequireTotalCount == true ? DynamicLinqService.Where(query, filterOptions.Filter).Count() : null
            };
        }

        /// <summary>
        /// Changes the status on the loaded entity in place; Deactivate does the same with
        /// Status.NotActive.
        /// </summary>
        public void Activate(long id)
        {
            dbContext.Session.Query.Single<MaintenanceRuleVersion>(id).SetVersionStatus(Status.Active);
        }

        public void Deactivate(long id)
        {
            dbContext.Session.Query.Single<MaintenanceRuleVersion>(id).SetVersionStatus(Status.NotActive);
        }

        private IQueryable<MaintenanceRuleVersion> ActiveRulesForWorkCenter(long workCenterId)
        {
            // The query is only composed here and runs when the caller enumerates it, so the data
            // and the count each run it separately.
            var versions =  dbContext.Session.Query.All<MaintenanceRuleVersion>()
                .Where(version => version.VersionStatus == Status.Active
                                  && version.MaintenanceRule.MaintenanceProfile.WorkCenters
                                      .Select(eq => eq.Id)
                                      .Contains(workCenterId));

            return versions;
        }

        /// <summary>
        /// dbContext and entityMapper, used above, are the members the base class keeps from these
        /// arguments.
        /// </summary>
        public MaintenanceRuleVersionRepository(
            IDatabaseContext dbContext,
            IEntityFactory<MaintenanceRuleVersion, MaintenanceRuleVersionInputModel> entityFactory,
            IMapperBase<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel> entityMapper,
            INotificationService<MaintenanceRuleVersionViewModel> notificationService) : base(dbContext, entityFactory, entityMapper, notificationService)
        {
        }
    }
}
