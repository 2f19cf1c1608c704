using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Microservice settings repository.
  /// </summary>
  public interface IMicroserviceSettingsRepository : IGridDtoRepository<MicroserviceSettingViewModel, MicroserviceSettingInputModel>,
                                                     IReadRepository<MicroserviceSettingViewModel>, IEditRepository<MicroserviceSettingInputModel, MicroserviceSettingViewModel>
  {
    /// <summary>
    /// Gets microservice settings by name.
    /// </summary>
    /// <param name="name">Microservice name.</param>
    public MicroserviceSettingBaseViewModel GetByName(string name);
    
    /// <summary>
    /// Returns microservice routes settings.
    /// </summary>
    /// <param name="id">Id of microservice setting.</param>
    /// <returns></returns>
    public IReadOnlyCollection<MicroserviceRouteSettingViewModel> GetRoutes(long id);

    /// <summary>
    /// Adds new or updates existing microservice setting. Routes are always replaced.
    /// </summary>
    void AddOrUpdate(MicroserviceSettingInternalInputModel model);
  }
}
