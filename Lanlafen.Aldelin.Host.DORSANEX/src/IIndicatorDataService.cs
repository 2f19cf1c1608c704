/*
 * Creates, reads, updates and removes indicators, either from multilingual models or from an event
 * storage device with XML settings and a value range. Lookups go by id, by id list or per work
 * center, and removal goes per indicator, work center, device set or threshold descriptor.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IIndicatorDataService
    {
        IndicatorThinModel Create(MultiLanguageIndicatorModel indicatorModel);

        IndicatorThinModel Create(
            ISettingEventStorageBase eventStorage, Device device,
            LanguageValuesModel names, XmlIndicator addItem, ValueRange valueRange);

        MultiLanguageIndicatorModel GetMultiLanguageModel(long id);

        IndicatorSimpleModel Get(long id);

        IndicatorSimpleModel[] Get(long[] ids);

        IndicatorSimpleModel[] GetFor(long workCenterId);

        /// <summary>
        /// device defaults to null, so callers may look up by work center, state name and field
        /// alone.
        /// </summary>
        IndicatorSimpleModel GetFor(long workCenterId, string stateName, string stateField, DeviceModel device = null);

        /// <summary>
        /// includeThresholds defaults to false.
        /// </summary>
        IndicatorItem[] GetIndicatorItems(long workCenterId, bool includeThresholds = false);

        IndicatorThinModel UpdateIndicator(long indicatorId, MultiLanguageIndicatorModel model);

        IndicatorThinModel UpdateIndicator(long indicatorId, LanguageValuesModel names, XmlIndicator xmlIndicator);

        IndicatorThinModel Remove(long id);

        void RemoveFor(long workCenterId);

        void RemoveForDevices(long[] devicesIds);

        void RemoveForThresholdDescriptor(long thresholdDescriptorId);

        IndicatorValue GetLastValue(IndicatorSimpleModel indicator, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the id of a new indicator tied to the given indicator and threshold descriptor.
        /// </summary>
        long CreateThresholdIndicator(long indicatorId, long thresholdDescriptorId);
    }
}
