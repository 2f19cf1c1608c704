/*
 * Drops cached data when a threshold descriptor's Type or TolerantValue changes or the descriptor
 * is removed: its ThresholdDescriptorCache entry and the whole IndicatorToParameterCache.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ThresholdDescriptorCacheWatcher(
    ThresholdDescriptorCache thresholdDescriptorCache,
    IndicatorToParameterCache indicatorToParameterCache)
    : IRemovingWatcher<ThresholdDescriptor>, IPropertyChangeWatcher<ThresholdDescriptor>
{
    public void OnEntityPropertyChanged(ThresholdDescriptor entity, FieldInfo fieldInfo, object oldValue,
        object newValue)
    {
        // Other fields, Name included, do not invalidate; a cached Name is refreshed only by one
        // of these changes or by removal.
        if (fieldInfo.Name != nameof(ThresholdDescriptor.Type) &&
            fieldInfo.Name != nameof(ThresholdDescriptor.TolerantValue))
            return;

        var thresholdDescriptorId = entity.Id;

        // Both invalidations run immediately, not after the transaction completes.
        thresholdDescriptorCache.Invalidate(thresholdDescriptorId);
        indicatorToParameterCache.Invalidate();
    }

    public void OnEntityRemoving(ThresholdDescriptor entity)
    {
        var thresholdDescriptorId = entity.Id;

        thresholdDescriptorCache.Invalidate(thresholdDescriptorId);
        indicatorToParameterCache.Invalidate();
    }
}
