using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Client;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Drops IndicatorToWorkCenterCache entries when an indicator is removed or a cached equipment
/// setting changes.
/// </summary>
public class IndicatorToWorkCenterCacheWatcher
    : IRemovingWatcher<Indicator>
    , IPropertyChangeWatcher<Equipment>
{
    private readonly IndicatorToWorkCenterCache indicatorToWorkCenterCache;

    public IndicatorToWorkCenterCacheWatcher(
        IndicatorToWorkCenterCache indicatorToWorkCenterCache)
    {
        this.indicatorToWorkCenterCache = indicatorToWorkCenterCache;
    }

    public void OnEntityRemoving(Indicator entity)
    {
        var indicatorId = entity.Id;
        // Invalidated at once rather than after commit, so a reload during the transaction can
        // cache the entry again.
        indicatorToWorkCenterCache.Invalidate(indicatorId);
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
        indicatorToWorkCenterCache.InvalidateByWorkCenter(workCenterId);
    }
}
