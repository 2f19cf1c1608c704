using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Client;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Drops IndicatorToWorkCenterCache entries when an indicator is removed or a cached equipment
/// setting changes.
/// </summary>
public class IndicatorToWorkCenterCacheWatcher
    : IRemovingWatcher<Indicator>
    , IPropertyChangeWatcher<Equipment>
{
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly IndicatorToWorkCenterCache indicatorToWorkCenterCache;

    public IndicatorToWorkCenterCacheWatcher(
        IAfterTransactionExecutor afterTransactionExecutor,
        IndicatorToWorkCenterCache indicatorToWorkCenterCache)
    {
        this.afterTransactionExecutor = afterTransactionExecutor;
        this.indicatorToWorkCenterCache = indicatorToWorkCenterCache;
    }

    public void OnEntityRemoving(Indicator entity)
    {
        var indicatorId = entity.Id;
        // Invalidated after the transaction, so a reload from the not yet committed state cannot
        // cache the entry again.
        afterTransactionExecutor.Execute(_ => indicatorToWorkCenterCache.Invalidate(indicatorId));
    }

    public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
    {
        // Only the fields copied into WorkCenterItem are checked; other equipment changes keep the
        // cache. DriverIdentifier is cached too and is in this list.
        if (fieldInfo.Name != nameof(Equipment.MainChannel)
            && fieldInfo.Name != nameof(Equipment.DriverIdentifier)
            && fieldInfo.Name != nameof(Equipment.EnableRealTimeValidation)
            && fieldInfo.Name != nameof(Equipment.RealTimeValidationDetermineNcStrategy))
        {
            return;
        }

        var workCenterId = entity.Id;
        afterTransactionExecutor.Execute(_ => indicatorToWorkCenterCache.InvalidateByWorkCenter(workCenterId));
    }
}
