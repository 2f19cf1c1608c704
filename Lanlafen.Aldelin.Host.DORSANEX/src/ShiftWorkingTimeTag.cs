/*
 * Labels each schedule segment of a work center with the id of its shift name, through
 * GetValueImpl in the base class. Segments with no shift, the breaks between shifts, get -1.
 * GetTagNames names ids from the ShiftName table, with its colour, and ParseSettings reads a
 * shiftId from the JSON settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Newtonsoft.Json.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 20)]
    internal class ShiftWorkingTimeTag : ShiftWorkingTimeValueBase, IKpiTagSource
    {
        public override Interval<double>[] GetValue(long workCenterId, DateTimeOffset start, DateTimeOffset end)
        {
            // For example, a segment of shift name 7 gets 7.0, and a break gets -1.
            return GetValueImpl(workCenterId, start, end, v => v.Shift?.ShiftNameId ?? -1);
        }

        public ShiftWorkingTimeTag(IScheduleAnalyticService scheduleAnalyticService, 
            ILocalizationService<LocalizationResources> localizer, IDateTimeOffsetProvider dateTimeOffsetProvider) 
            : base("shiftWorkingTimeTag", scheduleAnalyticService, localizer, dateTimeOffsetProvider)
        {
        }

        public SourceProviderSettings ParseSettings(JObject value)
        {
            // A missing shiftId token casts to a null long?.
            return SourceProviderSettings.Create(() => (long?)value["shiftId"]);
        }

        /// <summary>
        /// An id with no ShiftName row, -1 included, gets no tag.
        /// </summary>
        public IEnumerable<KpiTagInfo> GetTagNames(long[] ids) =>
            Query.All<ShiftName>()
                .Where(x => ids.Contains(x.Id))
                .Select(x => new KpiTagInfo(x.Id, x.Name, x.Color));
    }
}
