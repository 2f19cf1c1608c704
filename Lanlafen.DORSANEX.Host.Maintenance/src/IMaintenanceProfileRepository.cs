using DORSANEX.Core.DO.Repository;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    /// <summary>
    /// Profiles are read, edited and listed in a grid like the rule versions.
    /// </summary>
    public interface IMaintenanceProfileRepository : IGridDtoRepository<MaintenanceProfileViewModel, MaintenanceProfileInputModel>
    {
    }
}
