/*
 * Keeps the indicator-to-work-center cache current by reacting to indicator removal and equipment
 * property changes. Each handler schedules its invalidation on the after-transaction executor
 * rather than running it at once. Removal drops the single indicator entry. A change to one of the
 * four equipment fields that the cached item copies drops every entry for that work center.
 */
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm.Model;

#nullable enable

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Indicator to work center cache watcher implementation
    /// </summary>
    public class IndicatorToWorkCenterCacheWatcher : 
        IRemovingWatcher<Indicator>, 
        IPropertyChangeWatcher<Equipment>
    {
        private readonly IAfterTransactionExecutor afterTransactionExecutor;
        private readonly IndicatorToWorkCenterCache indicatorToWorkCenterCache;

        /// <inheritdoc />
        public void OnEntityRemoving(Indicator entity)
        {
            // The id is copied out before deferring, so the callback uses a plain value rather
            // than the entity being removed.
            var indicatorId = entity.Id;

            afterTransactionExecutor.Execute(_ =>
            {
                indicatorToWorkCenterCache.Invalidate(indicatorId);
            });
        }

        /// <inheritdoc />
        public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object? oldValue, object? newValue)
        {
            // Changes to any other field leave the cache untouched, since besides the id the
            // cached item holds only these four equipment values.
            if (fieldInfo.Name != nameof(Equipment.DriverIdentifier) && 
                fieldInfo.Name != nameof(Equipment.MainChannel) && 
                fieldInfo.Name != nameof(Equipment.EnableRealTimeValidation) &&
                fieldInfo.Name != nameof(Equipment.RealTimeValidationDetermineNcStrategy))
                return;

            var workCenterId = entity.Id;

            afterTransactionExecutor.Execute(_ =>
            {
                indicatorToWorkCenterCache.InvalidateByWorkCenter(workCenterId);
            });
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="afterTransactionExecutor">After transaction executor</param>
        /// <param name="indicatorToWorkCenterCache">Indicator to work center cache</param>
        public IndicatorToWorkCenterCacheWatcher(
            IAfterTransactionExecutor afterTransactionExecutor, 
            IndicatorToWorkCenterCache indicatorToWorkCenterCache)
        {
            this.afterTransactionExecutor = afterTransactionExecutor;
            this.indicatorToWorkCenterCache = indicatorToWorkCenterCache;
        }
    }
}
