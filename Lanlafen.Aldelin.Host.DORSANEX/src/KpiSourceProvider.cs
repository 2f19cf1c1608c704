/*
 * Holds all injected KPI basic value sources in a registry keyed case-insensitively by name and
 * serves as the single entry point to them. GetSources lists them in attribute Order, then by
 * name, with localized names and descriptions. GetValuesFor checks that the equipment exists,
 * clamps the period through TimePeriodValidator, calls the configurable or plain GetValue, and
 * sorts the result by start. Parsing settings and resolving tag names work only for sources that
 * implement the matching interface; any other source causes a KpiBasicValueNotFoundException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;

using Newtonsoft.Json.Linq;

using Lanlafen.Orm;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class KpiSourceProvider
    {
        /// <summary>
        /// Maps each source name to its name and description localization keys. Lookups ignore
        /// case. A registered source missing from this map is listed under its raw name with an
        /// empty description.
        /// </summary>
        private static readonly Dictionary<string, (string NameKey, string DescriptionKey)> sourceLocalizationKeys =
            new Dictionary<string, (string NameKey, string DescriptionKey)>(StringComparer.OrdinalIgnoreCase)
            {
                { "actualAllQuantity", ("kpiSourceActualAllQuantity", "kpiSourceDescriptionActualAllQuantity") },
                { "actualGoodProgress", ("kpiSourceActualGoodProgress", "kpiSourceDescriptionActualGoodProgress") },
                { "actualGoodQuantity", ("kpiSourceActualGoodQuantity", "kpiSourceDescriptionActualGoodQuantity") },
                { "actualOperation", ("kpiSourceActualOperation", "kpiSourceDescriptionActualOperation") },
                { "actualOperationDowntime", ("kpiSourceActualOperationDowntime", "kpiSourceDescriptionActualOperationDowntime") },
                { "actualRejectedProgress", ("kpiSourceActualRejectedProgress", "kpiSourceDescriptionActualRejectedProgress") },
                { "actualTotalProgress", ("kpiSourceActualTotalProgress", "kpiSourceDescriptionActualTotalProgress") },
                { "actualUndefinedProgress", ("kpiSourceActualUndefinedProgress", "kpiSourceDescriptionActualUndefinedProgress") },
                { "adjustmentDowntimes", ("kpiSourceAdjustmentDowntimes", "kpiSourceDescriptionAdjustmentDowntimes") },
                { "adjustmentTime", ("kpiSourceAdjustmentTime", "kpiSourceDescriptionAdjustmentTime") },
                { "customDowntimes", ("kpiSourceCustomDowntimes", "kpiSourceDescriptionCustomDowntimes") },
                { "defaultDowntimes", ("kpiSourceDefaultDowntimes", "kpiSourceDescriptionDefaultDowntimes") },
                { "downtimeReasonTag", ("kpiSourceDowntimeReasonTag", "kpiSourceDescriptionDowntimeReasonTag") },
                { "downtimeReasonTypeTag", ("kpiSourceDowntimeReasonTypeTag", "kpiSourceDescriptionDowntimeReasonTypeTag") },
                { "downtimeType", ("kpiSourceDowntimeType", "kpiSourceDescriptionDowntimeType") },
                { "emergencyStopTime", ("kpiSourceEmergencyStopTime", "kpiSourceDescriptionEmergencyStopTime") },
                { "foremanShiftTag", ("kpiSourceForemanShiftTag", "kpiSourceDescriptionForemanShiftTag") },
                { "machineMode", ("kpiSourceMachineMode", "kpiSourceDescriptionMachineMode") },
                { "maintenanceDowntimes", ("kpiSourceMaintenanceDowntimes", "kpiSourceDescriptionMaintenanceDowntimes") },
                { "operatorOutputTag", ("kpiSourceOperatorOutputTag", "kpiSourceDescriptionOperatorOutputTag") },
                { "operatorStartedJobTag", ("kpiSourceOperatorStartedJobTag", "kpiSourceDescriptionOperatorStartedJobTag") },
                { "personalShiftTag", ("kpiSourcePersonalShiftTag", "kpiSourceDescriptionPersonalShiftTag") },
                { "plannedDowntimes", ("kpiSourcePlannedDowntimes", "kpiSourceDescriptionPlannedDowntimes") },
                { "plannedOperation", ("kpiSourcePlannedOperation", "kpiSourceDescriptionPlannedOperation") },
                { "plannedQuantity", ("kpiSourcePlannedQuantity", "kpiSourceDescriptionPlannedQuantity") },
                { "plannedQuantity2", ("kpiSourcePlannedQuantity2", "kpiSourceDescriptionPlannedQuantity2") },
                { "productionNcNormativeTimeValue", ("kpiSourceProductionNcNormativeTimeValue", "kpiSourceDescriptionProductionNcNormativeTimeValue") },
                { "productionQuantity", ("kpiSourceProductionQuantity", "kpiSourceDescriptionProductionQuantity") },
                { "productionTime", ("kpiSourceProductionTime", "kpiSourceDescriptionProductionTime") },
                { "productManufacturingNcTag", ("kpiSourceProductManufacturingNcTag", "kpiSourceDescriptionProductManufacturingNcTag") },
                { "productManufacturingTag", ("kpiSourceProductManufacturingTag", "kpiSourceDescriptionProductManufacturingTag") },
                { "restBetweenShiftsDowntimes", ("kpiSourceRestBetweenShiftsDowntimes", "kpiSourceDescriptionRestBetweenShiftsDowntimes") },
                { "restDowntimes", ("kpiSourceRestDowntimes", "kpiSourceDescriptionRestDowntimes") },
                { "shiftWorkingTime", ("kpiSourceShiftWorkingTime", "kpiSourceDescriptionShiftWorkingTime") },
                { "shiftWorkingTimeTag", ("kpiSourceShiftWorkingTimeTag", "kpiSourceDescriptionShiftWorkingTimeTag") },
                { "shortAdjustmentDowntimes", ("kpiSourceShortAdjustmentDowntimes", "kpiSourceDescriptionShortAdjustmentDowntimes") },
                { "shortDowntimeDowntimes", ("kpiSourceShortDowntimeDowntimes", "kpiSourceDescriptionShortDowntimeDowntimes") },
                { "switchedOffTime", ("kpiSourceSwitchedOffTime", "kpiSourceDescriptionSwitchedOffTime") },
                { "switchedOnTime", ("kpiSourceSwitchedOnTime", "kpiSourceDescriptionSwitchedOnTime") },
                { "undefinedDowntimes", ("kpiSourceUndefinedDowntimes", "kpiSourceDescriptionUndefinedDowntimes") },
                { "undefinedTime", ("kpiSourceUndefinedTime", "kpiSourceDescriptionUndefinedTime") },
                { "unplannedDowntimes", ("kpiSourceUnplannedDowntimes", "kpiSourceDescriptionUnplannedDowntimes") },
            };

        /// <summary>
        /// The dictionary is built with OrdinalIgnoreCase, so lookups ignore case, and ToDictionary
        /// throws ArgumentException if two sources share a name that differs only in case.
        /// </summary>
        private readonly Dictionary<string, IKpiBasicValueSource> valueSources;
        /// <summary>
        /// This array fixes the listing order used by GetSources; each entry is also a key of
        /// valueSources.
        /// </summary>
        private readonly string[] valueSourcesOrder;
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly TimePeriodValidator timePeriodValidator;

        /// <summary>
        /// Delay and MaxRequestPeriod are copied into the validator at construction, so every
        /// provider clamps requests the same way.
        /// </summary>
        public static readonly TimeSpan Delay = TimeSpan.FromMinutes(1);
        public static readonly TimeSpan MaxRequestPeriod = TimeSpan.FromDays(7);

        public KpiSourceProvider(IEnumerable<IKpiBasicValueSource> sources, ILocalizationService<LocalizationResources> localizer, IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            valueSources = sources.ToDictionary(v => v.Name, v => v, StringComparer.OrdinalIgnoreCase);
            // The sort reads only an attribute declared on the concrete type (inherit false). A
            // source without one has a null Order, which sorts before any number. Ties are ordered
            // by name, so Order 0 actualOperation comes before Order 70 actualOperationDowntime.
            valueSourcesOrder = sources
                .OrderBy(s => s.GetType().GetCustomAttribute<KpiBasicValueSourceAttribute>(false)?.Order)
                .ThenBy(s => s.Name)
                .Select(s => s.Name)
                .ToArray();
            this.localizer = localizer;
            // The validator gets the current time from the injected provider, so clamping follows
            // that clock rather than the system clock.
            timePeriodValidator = new TimePeriodValidator(dateTimeOffsetProvider)
            {
                Delay = Delay,
                MaxRequestPeriod = MaxRequestPeriod
            };
        }

        /// <summary>
        /// start and end may be moved in place. The method returns false when nothing of the window
        /// remains after clamping.
        /// </summary>
        public bool EnsurePeriodIsValid(ref DateTimeOffset start, ref DateTimeOffset end)
        {
            return timePeriodValidator.EnsurePeriodIsValid(ref start, ref end);
        }

        private static void EnsureEquipmentExist(long equipmentId)
        {
            // A missing equipment raises EquipmentNotFoundException instead of yielding an empty
            // series.
            var equipment = Query.SingleOrDefault<Equipment>(equipmentId);
            if (equipment == null)
                throw new EquipmentNotFoundException(equipmentId);
        }

        /// <summary>
        /// The lookup ignores case. An unknown name throws KpiBasicValueNotFoundException rather
        /// than returning null.
        /// </summary>
        private IKpiBasicValueSource GetSource(string valueType)
        {
            if (valueSources.TryGetValue(valueType, out var source))
                return source;

            throw new KpiBasicValueNotFoundException($"Basic value with name '{valueType}' not found");
        }

        /// <summary>
        /// Select is deferred, so translation and attribute reads run again on each enumeration.
        /// IsHidden is false when the type has no attribute, and it reads the attribute with
        /// inheritance, unlike the ordering.
        /// </summary>
        public IEnumerable<KpiSourceDescription> GetSources()
        {
            return valueSourcesOrder.Select(name =>
            {
                var source = valueSources[name];
                // Without localization keys, LocalizedName falls back to the API name and
                // Description is empty.
                var isLocalized = sourceLocalizationKeys.TryGetValue(name, out var localizationKeys);
                return new KpiSourceDescription
                {
                    ApiName = name,
                    LocalizedName = isLocalized ? localizer.Translate(localizationKeys.NameKey) : name,
                    Description = isLocalized ? localizer.Translate(localizationKeys.DescriptionKey) : string.Empty,
                    SettingsMetadata = (source as IKpiConfigurableBasicValueSource)?.GetSettingsMetadata(),
                    IsDataTag = source is IKpiTagSource,
                    IsHidden = source.GetType().GetCustomAttribute<KpiBasicValueSourceAttribute>()?.Hidden ?? false,
                };
            });
        }

        /// <summary>
        /// The equipment check runs first, so an unknown equipment throws even for an empty period.
        /// A period that clamps to nothing returns an empty sequence before the source is looked
        /// up, so an unknown valueType is not reported then. For example, a start one hour in the
        /// future is pulled back to now minus Delay, end is clamped to the same instant, and the
        /// result is empty.
        /// </summary>
        public IEnumerable<Interval<double>> GetValuesFor(string valueType, long equipmentId, SourceProviderSettings settings, DateTimeOffset start, DateTimeOffset end)
        {
            EnsureEquipmentExist(equipmentId);
            if (!EnsurePeriodIsValid(ref start, ref end))
                return [];

            var source = GetSource(valueType);
            // Only sources implementing IKpiConfigurableBasicValueSource receive settings; all
            // others ignore them.
            if (source is IKpiConfigurableBasicValueSource configurableSource)
            {
                var values = configurableSource.GetValue(settings, equipmentId, start, end);
                // The result is re-sorted by Start whichever source produced it, and the sort runs
                // lazily when the caller enumerates.
                return values.OrderBy(v => v.Start);
            }
            else
            {
                var values = source.GetValue(equipmentId, start, end);
                return values.OrderBy(v => v.Start);
            }
        }

        /// <summary>
        /// An existing source that is not configurable is rejected with the same not-found
        /// exception type used for an unknown name.
        /// </summary>
        public SourceProviderSettings ParseSettingsFor(string valueType, JObject value)
        {
            var source = GetSource(valueType);
            if (source is not IKpiConfigurableBasicValueSource configurableSource)
                throw new KpiBasicValueNotFoundException($"Basic value with name '{valueType}' is not configurable");

            return configurableSource.ParseSettings(value);
        }

        /// <summary>
        /// Only sources implementing IKpiTagSource can resolve ids to tag names; any other source
        /// throws.
        /// </summary>
        public IEnumerable<KpiTagInfo> GetTagNames(string valueType, long[] ids)
        {
            var source = GetSource(valueType);
            if (source is not IKpiTagSource tagSource)
                throw new KpiBasicValueNotFoundException($"Basic value with name '{valueType}' is not tag value");

            return tagSource.GetTagNames(ids);
        }
    }
}
