/*
 * Loads a paged grid of processing-program records for the given equipment that overlap the
 * requested period, and computes a useful-time percent for each record. It then enriches only the
 * returned page. Waiting time is split by machine state, and the first and last frame number and
 * text come from indicator data. GetData runs the grid query and loads record items and state
 * periods. It calls GetIndicatorValues once for the page's equipment and time span, then for each
 * row combines GetWaitingIntervals with the state periods and calls GetFirstAfter and
 * GetLastBefore. A single timeProvider.Now reading closes every open record and period, so all
 * rows end at the same instant.
 */
using System.Collections.Immutable;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using static Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments.PeriodContextExtensions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис выполнения аналитики УП
    /// </summary>
    public class ProcessingProgramUsefulTimePercentAnalyticService
    {
        /// <summary>
        /// Compared case-insensitively against an indicator's StateName. An indicator qualifies
        /// only when its name is in this list and its StateField is in one of the two field lists
        /// below, which decide whether it supplies frame numbers or frame text.
        /// </summary>
        private static readonly string[] possibleStateNames = { "currentframe", "current frame" };
        private static readonly string[] possibleStateFieldNamesForFrameNumber = { "framenumber", "frame number" };
        private static readonly string[] possibleStateFieldNamesForFrameText = { "frametext", "frame text" };
        private readonly IIndicatorDataService indicatorDataService;
        private readonly IIndicatorGanttDataSource indicatorGanttDataSource;
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly IDatabaseContext dbContext;
        /// <summary>
        /// Key under which each state period carries its MachineStateType. It is written when
        /// stateData is built and read back with GetContext in the waiting loop, so both places
        /// must use the same key.
        /// </summary>
        private const string EquipmentStateTypeContextName = "equipmentStateType";

        /// <summary>
        /// Конструктор <see cref="ProcessingProgramUsefulTimePercentAnalyticService"/>
        /// </summary>
        public ProcessingProgramUsefulTimePercentAnalyticService(
            IIndicatorDataService indicatorDataService,
            IIndicatorGanttDataSource indicatorGanttDataSource,
            IDateTimeOffsetProvider timeProvider,
            IDatabaseContext dbContext)
        {
            this.indicatorDataService = indicatorDataService;
            this.indicatorGanttDataSource = indicatorGanttDataSource;
            this.timeProvider = timeProvider;
            this.dbContext = dbContext;
        }

        /// <summary>
        /// Получает данные аналитики времени выполнения управляющих программ.
        /// </summary>
        /// <param name="startDate">Дата начала периода.</param>
        /// <param name="endDate">Дата окончания периода.</param>
        /// <param name="equipmentIds">Идентификаторы оборудования.</param>
        /// <param name="channelNumber">Номер канала.</param>
        /// <param name="gridRequestOption">Параметры запроса.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Результат запроса аналитики времени выполнения.</returns>
        public GridRequestResult<ControlProgramUsefulTimePercentageModel> GetData(
            DateTimeOffset startDate, DateTimeOffset endDate,
            long[] equipmentIds, int? channelNumber,
            GridRequestOptions gridRequestOption,
            CancellationToken cancellationToken = default)
        {
            // Both queries are deferred; nothing reaches the database until ToGridRequestResult
            // applies the grid options to the composed query.
            var rdb = dbContext.Session.Query.All<ProcessingProgramRecord>();
            var eq = dbContext.Session.Query.All<Equipment>();

            #region sql query

            // Составление запроса к данным
            GridRequestResult<ControlProgramUsefulTimePercentageModel> response =
                rdb
                    .LeftJoin(eq, left => left.DriverIdentifier, right => right.DriverIdentifier, (a, d) => new { recordDto = a, equipment = d })
                    .Where(c => equipmentIds.Contains(c.equipment.Id)
                        && (channelNumber == null || c.recordDto.Number == channelNumber)
                        && c.recordDto.StartDate < endDate // запись начинается в переданном периоде
                        && (c.recordDto.EndDate == null || c.recordDto.EndDate > startDate)) // запись длится возможно до конца периода
                    .Select(c => new ControlProgramUsefulTimePercentageModel
                    {
                        Id = c.recordDto.Id,
                        ChannelNumber = c.recordDto.Number,
                        DriverIdentifier = c.recordDto.DriverIdentifier,
                        EquipmentId = c.equipment.Id,
                        EquipmentName = c.equipment.Name,
                        StartDate = c.recordDto.StartDate,
                        EndDate = c.recordDto.EndDate,
                        MainProgram = (int)c.equipment.ParseNcDataType == 2
                            && !string.IsNullOrEmpty(c.recordDto.ControlProgramTag)
                                ? c.recordDto.ControlProgramTag
                                : c.recordDto.MainProgram,
                        FinalStatus = c.recordDto.FinalStatus,
                        MachineTime = c.recordDto.MachineTime,
                        AssessmentTime = c.recordDto.AssessmentTime,
                        TotalTime = c.recordDto.TotalTime,
                        ProductId = c.recordDto.ProductVersion.Product.Id,
                        ProductName = c.recordDto.ProductVersion.Product.Name,
                        ProductCode = c.recordDto.ProductVersion.Product.Code,
                        ProductVersionId = c.recordDto.ProductVersion.Id,
                        ProductVersionName = c.recordDto.ProductVersion.Name,
                        TechnologyTag = c.recordDto.TechnologyTag,
                        ProductTag = c.recordDto.ProductTag,
                        ControlProgramTag = c.recordDto.ControlProgramTag,
                        UsefulTimePercent = (c.recordDto.MachineTime.HasValue
                            && c.recordDto.TotalTime.HasValue
                            && c.recordDto.TotalTime != TimeSpan.Zero)
                                ? (c.recordDto.MachineTime!.Value.TotalSeconds
                                    / c.recordDto.TotalTime!.Value.TotalSeconds) * 100
                                : null
                    })
                    .OrderBy(c => c.StartDate)
                    .ToGridRequestResult(gridRequestOption);

            #endregion

            // Returning early on an empty page also guards the Min and Max calls below, which
            // throw on an empty sequence.
            if (response.Data.Length == 0)
                return response;

            // получаем данные кадра и состояния
            var recordIds = response.Data.Select(c => c.Id).Distinct().ToArray();
            // Items are fetched in one query for all records on the page and then filtered in
            // memory per row, instead of querying once per record.
            var items = dbContext.Session.Query
                .All<ProcessingProgramRecordItem>()
                .Where(c => recordIds.Contains(c.Record.Id))
                .ToArray();

            // ToArray materializes the rows before GroupBy, so grouping and sorting run in memory.
            // Each equipment's periods are sorted by StartDate, and equipment with no overlapping
            // state record gets no dictionary entry.
            var stateData = dbContext.Session.Query.All<EquipmentStateRecord>()
                // запись начинается в переданном периоде
                // и запись длится возможно до конца периода
                .Where(c => equipmentIds.Contains(c.Equipment.Id)
                    && c.StartDate < endDate
                    && (c.EndDate == null || c.EndDate > startDate))
                .ToArray()
                .GroupBy(c => c.Equipment.Id)
                .ToDictionary(
                    c => c.Key,
                    c => c.OrderBy(d => d.StartDate)
                        .Select(d => new PeriodContext(d.StartDate, d.EndDate, new KeyContext(EquipmentStateTypeContextName, d.Type)))
                        .ToArray());

            // получаем данные из ГПИ
            var now = timeProvider.Now;
            // The indicator range is narrowed to the page. It runs from the earliest record start
            // to the latest record end, or to endDate if any record is still open. Rows
            // 10:00–11:00 and 10:30–open with endDate 18:00 give 10:00–18:00. The start can fall
            // before startDate, because a record may begin before the requested period.
            var filteredEquipmentIds = response.Data.Select(c => c.EquipmentId).Distinct().ToArray();
            var filteredStart = response.Data.Min(c => c.StartDate);
            var filteredEnd = response.Data.Any(c => c.EndDate == null)
                ? endDate
                : response.Data.Max(c => c.EndDate)!.Value;

            // Every equipment id on the page gets an entry, so the indexer lookups further down do
            // not miss for any row.
            var indicatorValues = GetIndicatorValues(filteredEquipmentIds, filteredStart, filteredEnd, cancellationToken);

            // расчет времени ожидания задания и подсчет времени по типам ожидания
            foreach (var dataItem in response.Data)
            {
                // Items are taken in whatever order the array holds; GetWaitingIntervals sorts
                // them by Date itself. A record that is still open has its waiting measured up to
                // now.
                var runItems = items.Where(c => c.Record.Id == dataItem.Id);
                var intervals = GetWaitingIntervals(runItems, dataItem.EndDate ?? now)
                    .Select(c => new PeriodContext(c.start, c.end));

                // Equipment with no state records overlapping the period gets no common periods.
                // Only the overlap of waiting intervals with state periods
                // is counted, so waiting time with no known state is left out of every bucket.
                var commonPeriods = (stateData.TryGetValue(dataItem.EquipmentId, out var equipmentStates)
                    ? equipmentStates
                    : Array.Empty<PeriodContext>()).Intersection(intervals);

                // Periods are kept in the order the intersection yields them, and their durations
                // are summed into the per-state totals in the same pass.
                var waitingPeriods = new List<WaitingPeriodProcessingProgramModel>();
                foreach (var commonPeriod in commonPeriods)
                {
                    // Any state type not listed in the switch below is added to OtherWaitingTime.
                    // A common period with no EndDate is closed at now, like the open records.
                    var equipmentStateType = (MachineStateType)commonPeriod.GetContext(EquipmentStateTypeContextName).Context;
                    var period = new WaitingPeriodProcessingProgramModel(
                        commonPeriod.StartDate, commonPeriod.EndDate ?? now, equipmentStateType);

                    waitingPeriods.Add(period);

                    switch (equipmentStateType)
                    {
                        case MachineStateType.Adjustment:
                            dataItem.AdjustmentWaitingTime += period.Duration;
                            break;
                        case MachineStateType.EmergencyStop:
                            dataItem.EmergencyStopWaitingTime += period.Duration;
                            break;
                        case MachineStateType.SwitchedOn:
                            dataItem.SwitchedOnWaitingTime += period.Duration;
                            break;
                        default:
                            dataItem.OtherWaitingTime += period.Duration;
                            break;
                    }
                }
                dataItem.WaitingPeriods = waitingPeriods.ToArray();

                // This takes the first point at or after the record start, not a value carried in
                // from before it. If nothing was recorded after the start, the result is null. The
                // points are sorted by Time in GetIndicatorValues, so the first match is the
                // earliest.
                var startInterpolatedFrameNumberPoint = GetFirstAfter(indicatorValues[dataItem.EquipmentId].numberPoints, dataItem.StartDate);
                var startInterpolatedFrameTextPoint = GetFirstAfter(indicatorValues[dataItem.EquipmentId].textPoints, dataItem.StartDate);
                // Convert.ToInt32 is applied only when a point exists; with no point,
                // FirstFrameNumber stays null.
                dataItem.FirstFrameNumber = startInterpolatedFrameNumberPoint != null
                    ? Convert.ToInt32(startInterpolatedFrameNumberPoint?.Value)
                    : null;
                // Text is read only when the point is an IndicatorStringPoint; any other point
                // type gives null.
                dataItem.FirstFrameText = (startInterpolatedFrameTextPoint as IndicatorStringPoint)?.Text;

                // Last frame values are filled only for finished records; for open records the
                // query's values are left untouched.
                if (dataItem.EndDate != null)
                {
                    var endInterpolatedFrameNumberPoint = GetLastBefore(indicatorValues[dataItem.EquipmentId].numberPoints, dataItem.EndDate.Value);
                    var endInterpolatedFrameTextPoint = GetLastBefore(indicatorValues[dataItem.EquipmentId].textPoints, dataItem.EndDate.Value);
                    dataItem.LastFrameNumber = endInterpolatedFrameNumberPoint != null
                        ? Convert.ToInt32(endInterpolatedFrameNumberPoint?.Value)
                        : null;
                    dataItem.LastFrameText = (endInterpolatedFrameTextPoint as IndicatorStringPoint)?.Text;
                }
            }

            return response;
        }

        /// <summary>
        /// Relies on points being in ascending Time order and scans them linearly. With points at
        /// 10:00, 10:05 and 10:10 and a timestamp of 10:03, it returns the 10:05 point.
        /// </summary>
        private IndicatorPoint? GetFirstAfter(IndicatorPoint[] points, DateTimeOffset timestamp) =>
            points
                .Where(c => c.Time >= timestamp)
                .FirstOrDefault();

        /// <summary>
        /// Returns the latest point with Time not after the timestamp. With points at 10:00, 10:05
        /// and 10:10 and a timestamp of 10:07, it returns the 10:05 point.
        /// </summary>
        private IndicatorPoint? GetLastBefore(IndicatorPoint[] points, DateTimeOffset timestamp) =>
            points
                .Where(c => c.Time <= timestamp)
                .LastOrDefault();

        /// <summary>
        /// Builds, for each equipment, a pair of Time-sorted point arrays for frame number and
        /// frame text over one shared range. When an equipment has no matching indicator, the pair
        /// holds an empty array, so the lookups in GetData return null.
        /// </summary>
        private Dictionary<long, (IndicatorPoint[] numberPoints, IndicatorPoint[] textPoints)> GetIndicatorValues(
            long[] filteredEquipmentIds, DateTimeOffset filteredStart, DateTimeOffset filteredEnd, CancellationToken cancellationToken)
        {
            var dicValues = new Dictionary<long, (IndicatorPoint[] numberPoints, IndicatorPoint[] textPoints)>();
            var stringComparer = StringComparer.OrdinalIgnoreCase;
            foreach (var filteredEquipmentId in filteredEquipmentIds)
            {
                var indicators = indicatorDataService.GetFor(filteredEquipmentId);

                // If several indicators match, the first one returned by GetFor is used.
                var stateNumberIndicator = indicators.FirstOrDefault(
                    c => possibleStateNames.Contains(c.StateName, stringComparer)
                        && possibleStateFieldNamesForFrameNumber.Contains(c.StateField, stringComparer));
                var stateTextIndicator = indicators.FirstOrDefault(
                    c => possibleStateNames.Contains(c.StateName, stringComparer)
                        && possibleStateFieldNamesForFrameText.Contains(c.StateField, stringComparer));

                // Sorting here is what lets GetFirstAfter and GetLastBefore use FirstOrDefault and
                // LastOrDefault directly.
                var stateNumberValues = stateNumberIndicator == null
                    ? Array.Empty<IndicatorPoint>()
                    : indicatorGanttDataSource
                        .GetIndicatorData(stateNumberIndicator.Id, filteredStart, filteredEnd, cancellationToken)
                        .OrderBy(c => c.Time)
                        .ToArray();
                var stateTextValues = stateTextIndicator == null
                    ? Array.Empty<IndicatorPoint>()
                    : indicatorGanttDataSource
                        .GetIndicatorData(stateTextIndicator.Id, filteredStart, filteredEnd, cancellationToken)
                        .OrderBy(c => c.Time)
                        .ToArray();

                // Add throws on a duplicate key; the ids come from a Distinct list in GetData, so
                // each appears once.
                dicValues.Add(filteredEquipmentId, (stateNumberValues, stateTextValues));
            }
            return dicValues;
        }

        /// <summary>
        /// Turns the status items of one record into waiting intervals. Each run of Waiting items
        /// opens an interval, and the next non-Waiting item closes it. A run still open after the
        /// last item ends at recordEndOrNow.
        /// </summary>
        private List<(DateTimeOffset start, DateTimeOffset end)> GetWaitingIntervals(
            IEnumerable<ProcessingProgramRecordItem> items, DateTimeOffset recordEndOrNow)
        {
            var intervals = new List<(DateTimeOffset start, DateTimeOffset end)>();

            // Holds the item that opened the current wait, or null when no wait is open.
            ProcessingProgramRecordItem? waitStart = null;
            foreach (var item in items.OrderBy(c => c.Date))
            {
                if (waitStart == null)
                {
                    // Non-Waiting items that arrive while no wait is open are skipped.
                    if (item.Status == MachineProgramStatus.Waiting)
                    {
                        waitStart = item;
                    }
                }
                else if (item.Status != MachineProgramStatus.Waiting)
                {
                    // The interval ends at the date of the first item that leaves Waiting. The
                    // next Waiting item can then start a new interval.
                    intervals.Add((waitStart.Date, item.Date));
                    waitStart = null;
                }
                else
                {
                    // Consecutive WaitTask items keep the earliest item as the wait start, so the
                    // first one in a run of WaitTask statuses opens the interval; e.g. WaitTask at
                    // 10:00 and 10:05, then Run at 10:20, gives one interval 10:00–10:20.
                    waitStart = waitStart.Date <= item.Date ? waitStart : item;
                }
            }

            // With Waiting at 14:00 as the last item and a record end of 14:30, the final interval
            // is 14:00–14:30.
            if (waitStart != null)
            {
                intervals.Add((waitStart.Date, recordEndOrNow));
            }

            return intervals;
        }
    }
}
