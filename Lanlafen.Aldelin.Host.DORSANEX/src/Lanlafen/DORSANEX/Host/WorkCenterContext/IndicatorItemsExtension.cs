/*
 * Caches the indicator items array per work center id and clears it again.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext
{
    public static class IndicatorItemsExtension
    {
        /// <summary>
        /// Wrapping the array gives the cached entry a type only this class names, and both methods
        /// below use that type as the type argument.
        /// </summary>
        private record IndicatorItemsContainer(IndicatorItem[] IndicatorItems);

        public static IndicatorItem[] GetOrAddIndicatorItems(this IWorkCenterContextService service, long workCenterId, Func<long, IndicatorItem[]> factory)
            => service.GetOrAddProp<IndicatorItemsContainer>(workCenterId, () => new IndicatorItemsContainer(factory(workCenterId))).IndicatorItems;

        public static void InvalidateIndicatorItems(this IWorkCenterContextService service, long workCenterId) 
            => service.InvalidateProp<IndicatorItemsContainer>(workCenterId);
    }
}
