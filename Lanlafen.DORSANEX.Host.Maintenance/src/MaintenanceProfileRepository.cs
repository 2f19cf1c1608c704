/*
 * Grid repository for maintenance profiles that passes the factory, mapper and notification
 * service to its base and overrides deletion. Delete refuses to remove a profile while any of its
 * rules has an active version. Otherwise it removes the entity and reports its id to the
 * notification service.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class
    MaintenanceProfileRepository : GridDtoRepository<MaintenanceProfile, MaintenanceProfileViewModel,
        MaintenanceProfileInputModel>, IMaintenanceProfileRepository {

    public override void Delete(long id) {
        var profile = dbContext.Session.Query.Single<MaintenanceProfile>(id);
        foreach (var rule in profile.Rules) {
            // The first rule with an active version throws, so nothing is removed. A profile with
            // no rules passes the check and is deleted.
            if (rule.GetActiveVersion() is not null) {
                throw new Exception(ResourceManager.GetString("cannotDeleteActiveMaintenaceProfile"));
            }
        }

        profile.Remove();
        // Notification comes only after Remove returns, so a removal that throws sends no deletion
        // event.
        notificationService.EntityDeleted(id);
    }

    public MaintenanceProfileRepository(IDatabaseContext dbContext,
        IEntityFactory<MaintenanceProfile, MaintenanceProfileInputModel> entityFactory,
        IMapperBase<MaintenanceProfile, MaintenanceProfileViewModel> entityMapper,
        INotificationService<MaintenanceProfileViewModel> notificationService) : base(
        dbContext, entityFactory,
        entityMapper, notificationService) {
    }
}
