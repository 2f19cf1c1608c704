/*
 * Serves the work center settings grid. Get is overridden to add per-channel details that the
 * mapper does not produce.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterSettingsRepository : GridDtoRepository<Equipment, WorkCenterSettingsViewModel, WorkCenterSettingsInputModel>, IWorkCenterSettingsRepository
{
  public WorkCenterSettingsRepository(
    IEntityFactory<Equipment, WorkCenterSettingsInputModel> entityFactory, 
    IDatabaseContext dbContext, 
    IMapperBase<Equipment, WorkCenterSettingsViewModel> entityMapper, 
    INotificationService<WorkCenterSettingsViewModel> notificationService)
    : base(dbContext, entityFactory, entityMapper, notificationService)
  { }
  
  public override WorkCenterSettingsViewModel Get(long id)
  {
    var equipment = dbContext.Session.Query.Single<Equipment>(id);

    var viewModel = entityMapper.Map(equipment);
    // The ignored channels are copied to an array once, so each device check below scans that
    // array and not the entity collection.
    var ignoredInSummaryStateChannels = equipment.IgnoredInSummaryStateChannels.ToArray();
    viewModel.ChannelInfoList = 
      equipment.GetDevices(DriverDeviceClass.Controller)
        .Select(x => MapChannel(x, ignoredInSummaryStateChannels))
        .ToArray();
 
    return viewModel;
  }
  
  /// <summary>
  /// Returns null for a null device, so ChannelInfoList can hold null entries. Otherwise a channel
  /// counts toward the summary state unless its identifier is ignored: with ignored {2} and devices
  /// 1 and 2, channel 1 gets true and channel 2 gets false.
  /// </summary>
  private ChannelDetailInfo MapChannel(Device device, int[] ignoredInSummaryStateChannels)
  {
    if (device == null) {
      return null;
    }

    return new ChannelDetailInfo {
      ChannelNumber = device.Identifier,
      ChannelName = device.Name,
      IsUsedInSummaryState = !ignoredInSummaryStateChannels.Contains(device.Identifier)
    };
  }
}
