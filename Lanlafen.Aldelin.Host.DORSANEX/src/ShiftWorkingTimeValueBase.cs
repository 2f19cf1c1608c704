/*
 * Provides the shared path by which the shift tag and the shift value compute their intervals. The
 * schedule segments of a work center are requested for the window, across every shift name and
 * including the breaks between shifts. Each segment becomes an interval whose value comes from the
 * converter the subclass supplies. Intervals are cut at the current time from the time provider,
 * so nothing later than now is reported. The localizer and the schedule service are protected so
 * subclasses can build their settings lookups.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal abstract class ShiftWorkingTimeValueBase : KpiBasicValueSource
    {
        protected readonly IScheduleAnalyticService scheduleAnalyticService;
        protected readonly ILocalizationService<LocalizationResources> localizer;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

        protected Interval<double>[] GetValueImpl(long workCenterId, DateTimeOffset start, DateTimeOffset end, Func<ScheduleSegment, double> converter)
        {
            // Passing every ShiftName id, with breaks included, lets segments of all shifts and
            // the gaps between them reach the converter.
            var filter = new ScheduleFilter
            {
                Period = new TimePeriod(start, end),
                ShiftNameIds = Query.All<ShiftName>().Select(x => x.Id).ToArray(),
                IncludeBreaksBetweenShifts = true
            };

            var segments = scheduleAnalyticService.GetScheduleSegments(workCenterId, filter);

            var result = segments
                .Select(v => new Interval<double>(v.Start, v.End, converter(v)))
                .Cut(end: dateTimeOffsetProvider.Now)
                .ToArray();
            return result.Length == 0 ? GetEmptyResult(start, end) : result;
        }

        protected ShiftWorkingTimeValueBase(string name, IScheduleAnalyticService scheduleAnalyticService, 
            ILocalizationService<LocalizationResources> localizer, IDateTimeOffsetProvider dateTimeOffsetProvider) : base(name)
        {
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.localizer = localizer;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        }
    }
}
