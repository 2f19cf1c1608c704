/*
 * Extends the shared repository base for maintenance rules with a grid query scoped to one profile
 * and a guarded delete. The grid path filters by profile, applies the grid options, loads the rows
 * and then maps them. Delete refuses any rule that still has an active version, and it notifies
 * listeners only after the removal.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Notification;
using System;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public class MaintenanceRuleRepository : RepositoryBase<MaintenanceRule, MaintenanceRuleViewModel, MaintenanceRuleInputModel>, IMaintenanceRuleRepository
    {
        public MaintenanceRuleRepository(
            IDatabaseContext dbContext, 
            IEntityFactory<MaintenanceRule, MaintenanceRuleInputModel> entityFactory, 
            IMapperBase<MaintenanceRule, MaintenanceRuleViewModel> entityMapper, 
            INotificationService<MaintenanceRuleViewModel> notificationService
            ) : base(
                dbContext, 
                entityFactory, 
                entityMapper, 
                notificationService
                )
        {           
        }

        public GridRequestResult<MaintenanceRuleViewModel> GetGrid(long profileId, GridRequestOptions gridRequestOptions, Func<string, string> renamer = null, Func<Enum, string> localizer = null)
        {      
            // Both the returned rows and the total count start from the rules of this single
            // profile.
            var query = dbContext.Session.Query.All<MaintenanceRule>().Where(x => x.MaintenanceProfile.Id == profileId);
            FilterOptions filterOptions = gridRequestOptions.ToFilterOptions(typeof(MaintenanceRule), renamer);

            var entities = query.Options(filterOptions, localizer).ToArray();
            // Mapping runs on the already loaded array, wrapped with AsQueryable, not on the
            // database query.
            var models = entityMapper.MapQuery(entities.AsQueryable()).ToArray();

            // If RequireTotalCount is null or false, TotalCount is null. Otherwise the count
            // applies only filterOptions.Filter, so it covers all matching rules of the profile
            // and not just what Options returned.
            int? totalCount = gridRequestOptions.RequireTotalCount.GetValueOrDefault()
                ? query.Where(filterOptions.Filter).Count()
                : null;

            return new GridRequestResult<MaintenanceRuleViewModel> { Data = models, TotalCount = totalCount };
        }

        public override void Delete(long id)
        {
            var entity = dbContext.Session.Query.Single<MaintenanceRule>(id);

            // A rule that has an active version throws a localized message, and nothing is removed
            // or notified.
            if (entity.GetActiveVersion() != null)
            {
                throw new Exception(ResourceManager.GetString("cannotDeleteActiveMaintenaceRule"));
            }

            entity.Remove();

            // Notification comes after Remove, so a failed removal sends no deleted event.
            notificationService.EntityDeleted(id);
        }
    }
}
