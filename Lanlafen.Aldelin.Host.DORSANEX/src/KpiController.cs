/*
 * Serves KPI data for equipment: subject lists, schedule segments, source descriptions, tag names
 * and time-series values. The value endpoints first pass the requested window through
 * AdjustRequestInterval, which orders the bounds and caps the end at a delayed "now". After that
 * they ask either KpiSourceProvider or the indicator services. Indicator series are turned from
 * time-stamped points into constant-value intervals, one per pair of neighbouring points. Every
 * delay comes from RequestDelay, falling back to DefaultDelay when the caller gives none or an
 * unparseable one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.DORSANEX.Kpi;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using IndicatorPoint = Lanlafen.Aldelin.Host.DORSANEX.Analitycs.IndicatorPoint;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class KpiController : Controller
    {
        /// <summary>
        /// Parsed once for all instances. It is used whenever a request's delay text is missing or
        /// TryParse returns null.
        /// </summary>
        private static readonly RequestDelay DefaultDelay = RequestDelay.TryParse("10m")!;
        private readonly IDatabaseContext dbContext;
        private readonly KpiSourceProvider sourceProvider;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly IIndicatorDataService indicatorDataService;
        private readonly ILogger<KpiController> logger;
        /// <summary>
        /// Built in the constructor from the same clock, and used only by GetIndicator to reject or
        /// reshape windows.
        /// </summary>
        private readonly TimePeriodValidator indicatorTimePeriodValidator;

        [HttpGet("equipment")]
        public KpiSubjectModel[] GetEquipment()
        {
            var equipments = dbContext.Session.Query.All<Equipment>();

            // Only four columns are selected in the query. After AsEnumerable, Department.Path is
            // read in memory while building each model.
            return equipments
                .Select(workCenter => new { workCenter.Id, workCenter.Name, workCenter.InventoryNumber, workCenter.Department })
                .AsEnumerable()
                .Select(workCenter => new KpiSubjectModel()
                {
                    Id = workCenter.Id,
                    Name = workCenter.Name,
                    InventoryNumber = workCenter.InventoryNumber,
                    Path = workCenter.Department.Path
                })
                .ToArray();
        }

        [HttpPost("getScheduleSegments/{workCenterId}")]
        public async Task<IEnumerable<ScheduleShiftPeriodContext>> GetScheduleSegments(long workCenterId, [FromBody] TimePeriod period,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService, CancellationToken cancellationToken)
        {
            // Every shift name id is loaded so the filter below covers all shift names.
            var shiftNameIds = await dbContext.Session.Query.All<ShiftName>()
                .Select(x=>x.Id)
                .ToArrayAsync(cancellationToken);
            // All inclusion and cutting flags are off, and the period is copied into a new
            // TimePeriod rather than reusing the bound body object.
            var filter = new ScheduleFilter()
            {
                Period = new TimePeriod(period.Start, period.End),
                ShiftNameIds = shiftNameIds,
                CutShiftsEnd = false,
                CutByNow = false,
                IncludeBreaksBetweenShifts = false,
                IncludeOnlyShiftsThatStartOnPeriod = false,
                IncludeShiftBreaks = false
            };
            var scheduleSegments = await scheduleAnalyticService.GetScheduleSegmentsAsync(workCenterId, filter, cancellationToken);
            return scheduleSegments.Select(ScheduleShiftPeriodContext.Create);
        }

        [HttpGet("getSourcesList")]
        public KpiSourceDescription[] GetSourcesList()
        {
            return sourceProvider.GetSources().ToArray();
        }
        
        [HttpGet("basicValues/{valueType}")]
        public KpiTagInfo[] GetTagNames(string valueType, [FromQuery] string ids)
        {
            // ids is expected as JSON text in the query string, for example ids=[1,2,3], and is
            // deserialized to long[].
            return sourceProvider.GetTagNames(valueType, JsonConvert.DeserializeObject<long[]>(ids)).ToArray();
        }

        [HttpGet("basicValues/{equipmentId}/{valueType}")]
        public ActionResult<Interval<double>[]> GetKpiBasicValue(long equipmentId, string valueType, 
            [FromQuery] DateTimeOffset start, [FromQuery] DateTimeOffset end, [FromQuery] string? delay)
        {
            // start and end are passed by ref and may be swapped or have end pulled back before
            // the lookup.
            AdjustRequestInterval(delay, valueType, ref start, ref end);

            try
            {
                // The GET form passes null settings. Only EquipmentNotFoundException is turned
                // into 404; other exceptions propagate.
                var result = sourceProvider.GetValuesFor(valueType, equipmentId, null, start, end);
                return result.ToArray();
            }
            catch (EquipmentNotFoundException e)
            {
                return NotFound(e);
            }
        }

        [HttpPost("basicValues/{equipmentId}/{valueType}")]
        public ActionResult<Interval<double>[]> GetKpiBasicValue(long equipmentId, string valueType, 
            [FromBody] string settings, [FromQuery] DateTimeOffset start, [FromQuery] DateTimeOffset end,
            [FromQuery] string? delay)
        {
            AdjustRequestInterval(delay, valueType, ref start, ref end);

            try
            {
                // The body is a JSON string. It is parsed generically first and then interpreted
                // by the provider for the chosen valueType.
                var settingsObject = JsonConvert.DeserializeObject<JObject>(settings);
                var parsedSettings = sourceProvider.ParseSettingsFor(valueType, settingsObject);
                var result = sourceProvider.GetValuesFor(valueType, equipmentId, parsedSettings, start, end);
                // Unlike the GET overload, the sequence is returned without ToArray and is
                // enumerated during serialization.
                return new ObjectResult(result);
            }
            catch (EquipmentNotFoundException e)
            {
                return NotFound(e);
            }
        }

        [HttpPost("workCenterIndicatorItems")]
        public IndicatorItem[] GetWorkCenterIndicatorsMap([FromBody] long[] workCenterIds)
        {
            return GetIndicatorItems(workCenterIds);
        }

        [HttpGet("indicators")]
        public IndicatorItem[] GetIndicators([FromQuery] long workCenterId)
        {
            // Uses the params form of GetIndicatorItems to wrap the single id in an array.
            return GetIndicatorItems(workCenterId);
        }

        [HttpGet("indicators/{indicatorId}")]
        public ActionResult<Interval<double>[]> GetIndicator(long indicatorId,
            [FromQuery] DateTimeOffset start, [FromQuery] DateTimeOffset end, [FromQuery] string? delay,
            [FromServices] IIndicatorGanttDataSource indicatorGanttDataSource, CancellationToken cancellationToken)
            
        {
            AdjustRequestInterval(delay, $"indicator {indicatorId}", ref start, ref end);

            // The validator may change start and end itself. When it returns false, the answer is
            // an empty array with 200, not an error.
            if(!indicatorTimePeriodValidator.EnsurePeriodIsValid(ref start, ref end))
            {
                return Ok(Array.Empty<Interval<double>>());
            }

            var indicator = indicatorDataService.Get(indicatorId);
            if(indicator is null)
            {
                return NotFound(indicatorId);
            }

            // Data is fetched from one minute before start, so a point just before the window can
            // give the value at its start.
            var indicatorDataPoints = indicatorGanttDataSource
                .GetIndicatorData(indicator, start.AddMinutes(-1), end, cancellationToken);

            Array.Sort(indicatorDataPoints, (v1, v2) => v1.Time.CompareTo(v2.Time));
            // Each sorted point pairs with its successor, and its value holds until the next
            // point's time. For example, points (10:00, 3), (10:05, 7), (10:09, 7) give
            // [10:00–10:05)=3 and [10:05–10:09)=7. The last point opens no interval, and pairs
            // with equal times are dropped by the Start < End check.
            var intervals = indicatorDataPoints
                .Zip(indicatorDataPoints.Skip(1), (dataStart, dataEnd) => new Interval<double>(dataStart.Time, dataEnd.Time, dataStart.Value))
                .DistinctUntilChanged()
                .Where(interval => interval.Start < interval.End)
                .Cut(start, end)
                .ToArray();

            // With no usable data, the whole window is reported as one interval with value 0.
            if (intervals.Length == 0)
            {
                intervals = [new Interval<double>(start, end, 0)];
            }

            return Ok(intervals);
        }

        [HttpGet("getServerTimeWithDelay")]
        public DateTimeOffset GetServerTimeWithDelay([FromQuery] string? delay)
        {
            // Applies the caller's delay to the server's current time, or DefaultDelay when
            // TryParse yields null.
            return (RequestDelay.TryParse(delay) ?? DefaultDelay).Delay(dateTimeOffsetProvider.Now);
        }

        private IndicatorItem[] GetIndicatorItems(params long[] workCenterIds)
        {
            // Items for all work centers are flattened into one array in input order.
            return workCenterIds.SelectMany(workCenterId => indicatorDataService.GetIndicatorItems(workCenterId, true))
                .ToArray();
        }

        private void AdjustRequestInterval(string? delay, string valueType, ref DateTimeOffset start, ref DateTimeOffset end)
        {
            var parsedDelay = RequestDelay.TryParse(delay);
            // An unparseable non-empty delay is only logged. The code then continues with
            // DefaultDelay.
            if (!string.IsNullOrEmpty(delay) && parsedDelay is null)
            {
                logger.LogWarning("Unknown delay format {delay} for value {valueType}", delay, valueType);
            }

            // Reversed bounds are swapped, so end >= start before the cap below.
            if (end < start)
            {
                (start, end) = (end, start);
            }

            // Only end is capped. For example, if the delayed now is 11:50 and end is 12:30, end
            // becomes 11:50. A start later than 11:50 is not moved and ends up after end.
            var delayedTime = (parsedDelay ?? DefaultDelay).Delay(dateTimeOffsetProvider.Now);
            if (delayedTime < end)
            {
                end = delayedTime;
            }
        }

        public KpiController(IDatabaseContext dbContext, KpiSourceProvider sourceProvider, 
            IDateTimeOffsetProvider dateTimeOffsetProvider, IIndicatorDataService indicatorDataService, ILogger<KpiController> logger)
        {
            this.dbContext = dbContext;
            this.sourceProvider = sourceProvider;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            this.indicatorDataService = indicatorDataService;
            this.logger = logger;
            // Each controller instance gets its own validator with a 10-minute delay and a 1-day
            // maximum request period.
            indicatorTimePeriodValidator = new TimePeriodValidator(dateTimeOffsetProvider)
            {
                Delay = TimeSpan.FromMinutes(10),
                MaxRequestPeriod = TimeSpan.FromDays(1)
            };
        }
    }
}
