/*
 * Turns a maintenance profile input model into a MaintenanceProfile entity. ConstructEntity yields
 * an empty profile, and InternalUpdate copies the name and description and rebuilds the
 * work-center list from the given ids.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class MaintenanceProfileFactory : EntityFactoryBase<MaintenanceProfile, MaintenanceProfileInputModel> {
    protected override MaintenanceProfile ConstructEntity(MaintenanceProfileInputModel model) {
        return new MaintenanceProfile();
    }

    /// <summary>
    /// The same steps run on create and on edit, because isCreation is never read, so both paths
    /// overwrite every field.
    /// </summary>
    protected override void InternalUpdate(MaintenanceProfile entity, MaintenanceProfileInputModel dto, bool isCreation) {
        entity.Name = dto.Name;
        entity.Description = dto.Description;
        // The work centers are replaced by the ones listed in the input; an unknown id fails.
        entity.WorkCenters.Clear();
        // An empty WorkCenterIds array leaves the profile with no work centers, since the clear
        // above still runs.
        foreach (var workCenterId in dto.WorkCenterIds) {
            entity.WorkCenters.Add(Session.Query.Single<Equipment>(workCenterId));
        }
    }

    public MaintenanceProfileFactory(IDatabaseContext databaseContext) : base(databaseContext) {
    }
}
