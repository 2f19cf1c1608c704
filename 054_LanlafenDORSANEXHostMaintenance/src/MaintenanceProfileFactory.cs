using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance;

/// <summary>
/// Profiles are built empty; name, description and work centers are applied later from the input.
/// </summary>
public class MaintenanceProfileFactory : EntityFactoryBase<MaintenanceProfile, MaintenanceProfileInputModel> {
    protected override MaintenanceProfile ConstructEntity(MaintenanceProfileInputModel model) {
        return new MaintenanceProfile();
    }

    public MaintenanceProfileFactory(IDatabaseContext databaseContext) : base(databaseContext) {
    }
}
