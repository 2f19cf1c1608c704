/*
 * Reacts to changes in three validation-related Equipment fields by queueing every indicator of
 * that work center for validation. On a matching change it captures the work center id and the
 * current time, then defers the work until after the transaction through
 * IAfterTransactionExecutor. The deferred action reads the indicators in a read scope and enqueues
 * each one with the captured timestamp. Any exception inside it is logged with the work center id
 * and does not leave the action.
 */
using System;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    using global::DORSANEX.Core.DependencyInjection;

    public class WorkCenterSettingsWatcher : IPropertyChangeWatcher<Equipment>
    {
        private readonly IAfterTransactionExecutor afterTransactionExecutor;
        private readonly ValidationEventsHeapService validationEventsHeapService;
        private readonly IInScopeExecutor<IIndicatorDataService> indicatorDataServiceExecutor;
        /// <summary>
        /// Typed by IndicatorToWorkCenterCacheWatcher, so entries from this class are logged under
        /// that category.
        /// </summary>
        private readonly ILogger<IndicatorToWorkCenterCacheWatcher> logger;

        public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            // Changes to any other field are ignored and queue nothing.
            if (fieldInfo.Name != nameof(Equipment.MainChannel) &&
                fieldInfo.Name != nameof(Equipment.EnableRealTimeValidation) &&
                fieldInfo.Name != nameof(Equipment.RealTimeValidationDetermineNcStrategy))
                return;
            
            // Copied to a local so the deferred lambda captures the id rather than the entity.
            long workCenterId = entity.Id;

            // Taken when the change is observed, not when the deferred action runs, so every
            // indicator queued for this change shares one timestamp.
            var timestamp = DateTimeOffset.Now;
            afterTransactionExecutor.Execute(_ =>
            {
                try
                {
                    foreach (IndicatorSimpleModel indicator
                             in indicatorDataServiceExecutor.ExecuteRead(service => service.GetFor(workCenterId))
                         )
                    {
                        validationEventsHeapService.EnqueueEvent(indicator, timestamp);
                    }
                }
                catch (Exception exception)
                {
                    logger.LogError(exception,
                        "Failed to construct list of indicators to validate forcibly for work center {id}", workCenterId);
                }
            });
        }

        public WorkCenterSettingsWatcher(IAfterTransactionExecutor afterTransactionExecutor, 
            ValidationEventsHeapService validationEventsHeapService,
            IInScopeExecutor<IIndicatorDataService> indicatorDataServiceExecutor,
            ILogger<IndicatorToWorkCenterCacheWatcher> logger)
        {
            this.afterTransactionExecutor = afterTransactionExecutor;
            this.validationEventsHeapService = validationEventsHeapService;
            this.indicatorDataServiceExecutor = indicatorDataServiceExecutor;
            this.logger = logger;
        }
    }
}
