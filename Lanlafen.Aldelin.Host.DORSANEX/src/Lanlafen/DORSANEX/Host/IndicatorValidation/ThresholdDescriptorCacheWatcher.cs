/*
 * Clears the threshold descriptor cache and the indicator-to-parameter cache together when a
 * threshold descriptor is created or removed, or when its Type or TolerantValue changes. Each
 * handler only schedules the work on the after-transaction executor, so both clears run through
 * that executor and not inside the handler. The threshold cache holds one lazily loaded dictionary
 * of all descriptors. Any of these events therefore discards it whole, and the next Get or GetAll
 * reloads every descriptor.
 */
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm.Model;

#nullable enable

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Threshold descriptor cache watcher implementation
    /// </summary>
    public class ThresholdDescriptorCacheWatcher :
        ICreateWatcher<ThresholdDescriptor>,
        IRemovingWatcher<ThresholdDescriptor>,
        IPropertyChangeWatcher<ThresholdDescriptor>
    {
        private readonly IAfterTransactionExecutor afterTransactionExecutor;
        private readonly ThresholdDescriptorCache thresholdDescriptorCache;
        private readonly IndicatorToParameterCache indicatorToParameterCache;

        /// <inheritdoc />
        public void OnEntityCreate(ThresholdDescriptor entity)
        {
            afterTransactionExecutor.Execute(_ =>
            {
                // Replacing the lazy dictionary is cheap; the database read happens on the next
                // lookup, not here.
                thresholdDescriptorCache.Invalidate();
                indicatorToParameterCache.Invalidate();
            });
        }

        /// <inheritdoc />
        public void OnEntityRemoving(ThresholdDescriptor entity)
        {
            afterTransactionExecutor.Execute(_ =>
            {
                thresholdDescriptorCache.Invalidate();
                indicatorToParameterCache.Invalidate();
            });
        }

        /// <summary>
        /// Property changes are filtered, unlike create and remove, which always invalidate both
        /// caches.
        /// </summary>
        public void OnEntityPropertyChanged(ThresholdDescriptor entity, FieldInfo fieldInfo, object? oldValue, object? newValue)
        {
            // Only Type and TolerantValue trigger a reload; a change to any other field returns
            // here, and both caches keep their current contents.
            if (fieldInfo.Name != nameof(ThresholdDescriptor.Type) &&
                fieldInfo.Name != nameof(ThresholdDescriptor.TolerantValue))
                return;

            afterTransactionExecutor.Execute(_ =>
            {
                thresholdDescriptorCache.Invalidate();
                indicatorToParameterCache.Invalidate();
            });
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="afterTransactionExecutor">After transaction executor</param>
        /// <param name="thresholdDescriptorCache">Threshold descriptor cache</param>
        /// <param name="indicatorToParameterCache">Indicator to 
        /// Equipment Parameter cache</param>
        public ThresholdDescriptorCacheWatcher(
            IAfterTransactionExecutor afterTransactionExecutor,
            ThresholdDescriptorCache thresholdDescriptorCache,
            IndicatorToParameterCache indicatorToParameterCache)
        {
            this.afterTransactionExecutor = afterTransactionExecutor;
            this.thresholdDescriptorCache = thresholdDescriptorCache;
            this.indicatorToParameterCache = indicatorToParameterCache;
        }
    }
}
