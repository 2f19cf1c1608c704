/*
 * Builds schedule data for each work center, split into subperiods. Each public method first
 * widens the requested range to cover every non-null work center period returned. It then splits
 * that range with PeriodService and numbers the subperiods by position. FillSubperiods fills them
 * in one of two ways: it queries the schedule once per subperiod (day, week and default steps), or
 * it queries the whole range once and intersects the segments with each subperiod. The result also
 * carries the span of all returned segments. The comparison method puts the preceding period's
 * subperiods in front, so both go through a single fill pass.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Only Period is required; by default both kinds of break are included, and shifts are cut at the
/// start, at the end and by now.
/// </summary>
public class ScheduleFilter
{
  public required TimePeriod Period { get; set; }

  public IReadOnlyCollection<long> ShiftNameIds { get; set; } = [];

  public bool IncludeOnlyShiftsThatStartOnPeriod { get; set; }

  public bool IncludeBreaksBetweenShifts { get; set; } = true;

  public bool IncludeShiftBreaks { get; set; } = true;

  public bool CutShiftsStart { get; set; } = true;

  public bool CutShiftsEnd { get; set; } = true;

  public bool CutByNow { get; set; } = true;
}

public class WorkCenterSchedulePeriodData
{
  public required long WorkCenterId { get; set; }

  public required IReadOnlyList<SubperiodInfo> Subperiods { get; set; }

  public class SubperiodInfo
  {
    public required DateTimeSegment Range { get; set; }

    public required ScheduleShiftPeriodContext[] ScheduleSegments { get; set; }

    /// <summary>
    /// Numbering restarts at 0 for the previous-period block, so a number can appear twice in one
    /// list, once with IsPreviousPeriod set.
    /// </summary>
    public int SubperiodNumber { get; set; }

    public bool IsPreviousPeriod { get; set; }
  }
}

public class SchedulePeriodData
{
  public required Dictionary<long, WorkCenterSchedulePeriodData> WorkCenterData { get; set; }

  /// <summary>
  /// Runs from the earliest segment start to the latest segment end over all work centers and
  /// subperiods; the fill method passes its own start and end as fallbacks for these.
  /// </summary>
  public required DateTimeSegment ShiftsRange { get; set; }
}

public class SchedulePeriodService(PeriodService periodService, IScheduleAnalyticService scheduleAnalyticService)
{
  private readonly PeriodService periodService = periodService;
  private readonly IScheduleAnalyticService scheduleAnalyticService = scheduleAnalyticService;

  #region Private methods

  /// <summary>
  /// Both branches add one SubperiodInfo per work center per subperiod, in subperiod order, so
  /// every work center's list has the same length and order.
  /// </summary>
  private SchedulePeriodData FillSubperiods(
    long[] workCenterIds,
    DateTimeOffset start,
    DateTimeOffset end,
    AnalyticSubperiodType splitStep,
    ShiftsFilter shiftsFilter,
    IEnumerable<PeriodSegment> subperiods)
  {
    // For these steps the schedule is fetched separately for each subperiod with a day filter; all
    // other steps use a single query and intersection below.
    if (splitStep is AnalyticSubperiodType.Day or AnalyticSubperiodType.Week or AnalyticSubperiodType.Default)
    {
      // ToDictionary throws on duplicate ids in workCenterIds.
      var dic = workCenterIds.ToDictionary(x => x, x => new List<WorkCenterSchedulePeriodData.SubperiodInfo>());

      foreach (PeriodSegment subperiod in subperiods)
      {
        ScheduleFilter filter = scheduleAnalyticService.CreateScheduleFilter(subperiod.Segment.StartDate, subperiod.Segment.EndDate, shiftsFilter, FilterPeriodType.Day);
        var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);
        foreach (var id in workCenterIds)
        {
          // First throws if the service returned no entry for a requested id.
          var workCenter = schedule.First(x => x.WorkCenterId == id);
          var s = new WorkCenterSchedulePeriodData.SubperiodInfo
          {
            Range = subperiod.Segment,
            ScheduleSegments = workCenter.ScheduleSegments.Select(ScheduleShiftPeriodContext.Create).ToArray(),
            SubperiodNumber = subperiod.PeriodNumber,
            IsPreviousPeriod = subperiod.IsPreviousPeriod,
          };
          dic[id].Add(s);
        }
      }

      // Deferred query; the min and max lines each enumerate it again.
      var u = dic.SelectMany(x => x.Value).SelectMany(x => x.ScheduleSegments);
      var minShift = u.Select(x => x.Start).MinOrDefault(start);
      var maxShift = u.Select(x => x.End).MaxOrDefault(end);
      return new SchedulePeriodData
      {
        WorkCenterData = workCenterIds.ToDictionary(x => x, x => new WorkCenterSchedulePeriodData
        {
          WorkCenterId = x,
          Subperiods = dic[x],
        }),
        ShiftsRange = new DateTimeSegment(minShift, maxShift),
      };
    }
    else
    {
      // One query over the full range is shared by every subperiod; from the comparison method
      // that range starts at prevStart, so it spans both periods.
      ScheduleFilter filter = scheduleAnalyticService.CreateScheduleFilter(start, end, shiftsFilter, FilterPeriodType.Day);
      var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);
      var dic = workCenterIds.ToDictionary(x => x, x => new List<WorkCenterSchedulePeriodData.SubperiodInfo>());
      foreach (var subperiod in subperiods)
      {
        // The subperiod is attached as a key context to the period that the segments are
        // intersected with.
        var period = new PeriodContext(subperiod.Segment.StartDate, subperiod.Segment.EndDate, new KeyContext("Subperiod", subperiod));
        foreach (var id in workCenterIds)
        {
          var workCenter = schedule.First(x => x.WorkCenterId == id);
          var segments = workCenter.ScheduleSegments
            .Select(ScheduleShiftPeriodContext.Create)
            .Intersection([period])
            .Select(x =>
            {
              // Shift and Break come from the source segment stored under "ScheduleSegment"; only
              // start and end are taken from the intersection result.
              var segment = x.GetSafe("ScheduleSegment", default(ScheduleSegment));
              return new ScheduleSegment
              {
                Start = x.StartDate,
                End = x.EndDate!.Value,
                Shift = segment.Shift,
                Break = segment.Break
              };
            })
            .Select(ScheduleShiftPeriodContext.Create);
          var s = new WorkCenterSchedulePeriodData.SubperiodInfo
          {
            Range = subperiod.Segment,
            ScheduleSegments = segments.ToArray(),
            SubperiodNumber = subperiod.PeriodNumber,
            IsPreviousPeriod = subperiod.IsPreviousPeriod,
          };
          dic[id].Add(s);
        }
      }

      var u = dic.SelectMany(x => x.Value).SelectMany(x => x.ScheduleSegments);
      var minShift = u.Select(x => x.Start).MinOrDefault(start);
      var maxShift = u.Select(x => x.End).MaxOrDefault(end);
      return new SchedulePeriodData
      {
        WorkCenterData = workCenterIds.ToDictionary(x => x, x => new WorkCenterSchedulePeriodData
        {
          WorkCenterId = x,
          Subperiods = dic[x],
        }),
        ShiftsRange = new DateTimeSegment(minShift, maxShift),
      };
    }
  }

  #endregion

  public SchedulePeriodData GetSubperiods(
    long[] workCenterIds,
    DateTimeOffset start,
    DateTimeOffset end,
    FilterPeriodType filterPeriodType,
    AnalyticSubperiodType splitStep,
    ShiftsFilter shiftsFilter)
  {
    // Uses the caller's period type, whereas the fill step always builds day filters.
    ScheduleFilter filter = scheduleAnalyticService.CreateScheduleFilter(start, end, shiftsFilter, filterPeriodType);

    var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);
    var minPeriod = schedule.Where(x => x.Period is not null).Select(x => x.Period.Start).MinOrDefault(start);
    var maxPeriod = schedule.Where(x => x.Period is not null).Select(x => x.Period.End).MaxOrDefault(end);

    // Example: for a Tuesday–Thursday request where a work center period runs Monday–Friday, start
    // and end become Monday and Friday before splitting.
    start = DateTimeOffsetExtensions.Min(minPeriod, start);
    end = DateTimeOffsetExtensions.Max(maxPeriod, end);

    var subperiods = periodService
      .SplitPeriod(start, end, splitStep, false)
      .Select((s, idx) => new PeriodSegment(s, idx, false));

    return FillSubperiods(workCenterIds, start, end, splitStep, shiftsFilter, subperiods);
  }

  /// <summary>
  /// As GetSubperiods, with the subperiods of the preceding period of the same type in front of the
  /// current ones: those are marked IsPreviousPeriod and numbered from 0 on their own, so subperiod n
  /// of both periods can be compared.
  /// </summary>
  public SchedulePeriodData GetSubperiodsWithPreviousPeriod(
    long[] workCenterIds,
    DateTimeOffset start,
    DateTimeOffset end,
    FilterPeriodType filterPeriodType,
    int periodNumber,
    AnalyticSubperiodType splitStep,
    ShiftsFilter shiftsFilter)
  {
    ScheduleFilter filter = scheduleAnalyticService.CreateScheduleFilter(start, end, shiftsFilter, filterPeriodType);

    var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);
    var minPeriod = schedule.Where(x => x.Period is not null).Select(x => x.Period.Start).MinOrDefault(start);
    var maxPeriod = schedule.Where(x => x.Period is not null).Select(x => x.Period.End).MaxOrDefault(end);

    start = DateTimeOffsetExtensions.Min(minPeriod, start);
    end = DateTimeOffsetExtensions.Max(maxPeriod, end);

    // The previous bounds are derived from the already widened range.
    CycleAnalizeDataService.GetPreviousPeriod(start, end, filterPeriodType, periodNumber, out var prevStart, out var prevEnd);

    var previousSubperiods = periodService
      .SplitPeriod(prevStart, prevEnd, splitStep, false)
      .Select((s, idx) => new PeriodSegment(s, idx, true));
    var subperiods = periodService
      .SplitPeriod(start, end, splitStep, false)
      .Select((s, idx) => new PeriodSegment(s, idx, false));

    // Passing prevStart as the start makes the single-query branch and the ShiftsRange fallback
    // cover both periods.
    return FillSubperiods(workCenterIds, prevStart, end, splitStep, shiftsFilter, previousSubperiods.Concat(subperiods).ToArray());
  }
}
