using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Work center settings of an equipment, with the details of its controller channels.
/// </summary>
public interface IWorkCenterSettingsRepository : IGridDtoRepository<WorkCenterSettingsViewModel, WorkCenterSettingsInputModel>
{
}
