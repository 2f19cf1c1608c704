/*
 * Reports a 1/0 indicator for the schedule segments of a work center. Without settings, 1 marks
 * working time. With a shiftId setting, 1 marks segments of that shift, or break segments when the
 * id is not positive. GetSettingsMetadata describes that setting as a lookup over all shift names
 * plus a break entry. ParseSettings turns the stored JSON back into settings.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 80)]
    internal class ShiftWorkingTimeValue : ShiftWorkingTimeValueBase, IKpiConfigurableBasicValueSource
    {
        /// <summary>
        /// This value stands for the break between shifts in the lookup; GetValue treats any id of
        /// 0 or less as meaning the breaks.
        /// </summary>
        private const long NonWorkingShiftId = -1;

        public string GetSettingsMetadata() => new SettingMetadataBuilder()
            .AddLookup(
                "shiftId",
                localizer.Translate("shift"),
                Query.All<ShiftName>()
                    .ToArray()
                    .Select(x => (x.Id, x.Name))
                    .Union(new[] { (NonWorkingShiftId, scheduleAnalyticService.BreakBetweenShiftsName) })
                    .ToArray());

        public ShiftWorkingTimeValue(IScheduleAnalyticService scheduleAnalyticService, 
            ILocalizationService<LocalizationResources> localizer, IDateTimeOffsetProvider dateTimeOffsetProvider) 
            : base("shiftWorkingTime", scheduleAnalyticService, localizer, dateTimeOffsetProvider)
        {
        }

        public override Interval<double>[] GetValue(long workCenterId, DateTimeOffset start, DateTimeOffset end)
        {
            return GetValueImpl(workCenterId, start, end, v => v.IsWorkingTime ? 1.0d : 0);
        }

        public Interval<double>[] GetValue(SourceProviderSettings settings, long workCenterId, DateTimeOffset start, DateTimeOffset end)
        {
            // Missing or unreadable settings fall back to the plain working-time indicator.
            if (settings == null || settings.IsInvalid)
            {
                return GetValueImpl(workCenterId, start, end, v => v.IsWorkingTime ? 1.0d : 0);
            }
            var id = settings.GetValue<long>();
            // With id 5, segments of shift name 5 score 1 and all others 0. With id -1, only
            // segments without a shift score 1.
            return GetValueImpl(workCenterId, start, end, v => id > 0 
                ? (v.Shift?.ShiftNameId == id ? 1.0d : 0) 
                : (v.Shift == null ? 1.0d : 0));
        }

        public SourceProviderSettings ParseSettings(JObject value)
        {
            return SourceProviderSettings.Create(() => (long?)value["shiftId"]);
        }
    }
}
