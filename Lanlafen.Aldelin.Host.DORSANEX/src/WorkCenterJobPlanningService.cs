/*
 * Finds, for each request, when a work center can run a technology stage's planned quantity within
 * 100 days of the start date. The requested quantity becomes a number of whole 30-minute parts,
 * using the stage's cycle size and operation durations. GetAvailablePeriodsAsync builds the
 * candidate periods from the work center's schedule shifts and its planned jobs. The main loop
 * then fills those periods in start order, one after another, until every part fits, and returns
 * the span from the first period used to the end of the last part.
 */
using Microsoft.Extensions.Logging;
using DORSANEX.Core.DO.Context;

using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterJobPlanningService(
  ILogger<WorkCenterJobPlanningService> logger,
  IDatabaseContext dbContext,
  IScheduleService scheduleService,
  IProductionInfoDataService productionInfoDataService
  ) : IWorkCenterJobPlanningService
{
  private const int MaxEndTimeShiftInDays = 100;
  private const int MinPeriodDurationForWorkInMins = 30;

  public async Task<IReadOnlyList<AvailablePlanningTimeSegment>> GetAvailableTimeAsync(
    AvailablePlanningJobTimeRequest[] requests,
    bool ignoreErrors,
    CancellationToken cancellationToken
  )
  {
    var result = new List<AvailablePlanningTimeSegment>();
    // Only InvalidOperationException, the no-time case, can be logged and skipped;
    // ArgumentException from bad quantity or durations always propagates, and a skipped request
    // leaves no entry, so results may be fewer than requests.
    foreach (var request in requests) {
      try {
        result.Add(await GetAvailableTimeAsync(request, cancellationToken));
      }
      catch (InvalidOperationException e) {
        if (!ignoreErrors)
          throw;
        logger.LogInformation(e, "Not available time for work center: {@WorkCenterId}", request.WorkCenterId);
      }
    }
    return result;
  }

  private async Task<AvailablePlanningTimeSegment> GetAvailableTimeAsync(
  AvailablePlanningJobTimeRequest request,
  CancellationToken cancellationToken
  )
  {
    if (request.PlannedQuantity <= 0)
      throw new ArgumentException(ResourceManager.GetString("plannedQuantityMustBeGreater0"));

    var workCenterId = request.WorkCenterId;

    var (cycleQuantity, maxCycleDuration, minCycleDuration) = GetCycleData(request);
    if (maxCycleDuration + minCycleDuration <= TimeSpan.Zero)
      throw new ArgumentException(ResourceManager.GetString("cycleDurationMustBeGreater0"));

    // Quantity is rounded up to whole cycles, each lasting the summed operation durations, then to
    // 30-minute parts; e.g. 30 units at 10 per cycle with 12 minutes per cycle gives 36 minutes,
    // so 2 parts.
    var plannedDuration = (long)Math.Ceiling(request.PlannedQuantity / cycleQuantity) * (maxCycleDuration + minCycleDuration);
    var plannedPartsCount = (long)Math.Ceiling(plannedDuration.TotalMinutes / MinPeriodDurationForWorkInMins);
    var minStart = request.StartDate;
    var minEnd = minStart.AddDays(MaxEndTimeShiftInDays);
    var availablePeriods = await GetAvailablePeriodsAsync(workCenterId, minStart, minEnd, cancellationToken);
    var productionStart = minStart;
    var createdPartsCount = 0L;
    foreach (var period in availablePeriods) {
      // A period with more than one context is never used and ends the current run: parts counted
      // so far are dropped, so the next usable period starts a new run and a new production start.
      if (period.GetContexts().Count() > 1) {
        if (createdPartsCount > 0)
          createdPartsCount = 0;
        continue;
      }
      if (HasTimeForProductionByDuration(period, TimeSpan.FromMinutes(MinPeriodDurationForWorkInMins), plannedPartsCount - createdPartsCount, out var count, out var duration)) {
        if (count > 0) {
          if (createdPartsCount == 0) {
            productionStart = period.StartDate;
            // In specific-time mode the first period of a run must begin exactly at the requested
            // start, otherwise the search stops and the request fails.
            if (request.StartDateMode == AvailablePlanningJobTimeStartMode.StartAtSpecificTime && productionStart != request.StartDate)
              break;
          }
          createdPartsCount += count;
        }
        // The end is the start of this last period plus only the time taken by the parts placed in
        // it.
        if (createdPartsCount == plannedPartsCount)
          return new AvailablePlanningTimeSegment(workCenterId, productionStart, period.StartDate.Add(duration));
      }
    }
    throw new InvalidOperationException(ResourceManager.GetString("noAvailableTimeAtWorkCenter"));
  }

  private (int cycleQuantity, TimeSpan maxCycleDuration, TimeSpan minCycleDuration) GetCycleData(AvailablePlanningJobTimeRequest request)
  {
    var equipment = dbContext.Session.Query.Single<Equipment>(request.WorkCenterId);
    var stage = dbContext.Session.Query.Single<TechnologyStage>(request.TechnologyStageId);
    var cycleQuantity = productionInfoDataService.GetCycleQuantity(stage, equipment);
    // Cycle operations and the remaining operations are summed separately; the caller adds the two
    // sums to get one cycle's time.
    var maxCycleDuration = stage.Operations.ToArray().Where(x => x.IsCycleOperation()).Aggregate(TimeSpan.Zero, (x, y) => x + y.Duration);
    var minCycleDuration = stage.Operations.ToArray().Where(x => !x.IsCycleOperation()).Aggregate(TimeSpan.Zero, (x, y) => x + y.Duration);
    return (cycleQuantity, maxCycleDuration, minCycleDuration);
  }

  private static bool HasTimeForProductionByDuration(PeriodContext period, TimeSpan partDuration, long remainingCount, out long count, out TimeSpan duration)
  {
    count = 0;
    duration = TimeSpan.Zero;
    // Periods shorter than 30 minutes place nothing; the caller skips them without resetting the
    // run.
    var leadTime = period.EndDate!.Value - period.StartDate;
    if (leadTime < TimeSpan.FromMinutes(MinPeriodDurationForWorkInMins))
      return false;
    // add at least one part to work on a full duration of it in a minimum of 30 minutes
    duration = partDuration;
    // Count becomes the smaller of whole parts fitting and parts remaining; e.g. a 95-minute
    // period with 5 remaining places 3, with 2 remaining places 2 and duration 60 minutes.
    while (leadTime - duration >= TimeSpan.Zero) {
      remainingCount--;
      count++;
      if (remainingCount == 0)
        break;
      duration += partDuration;
    }
    // min duration of work
    if (duration.TotalMinutes < MinPeriodDurationForWorkInMins)
      duration = TimeSpan.FromMinutes(MinPeriodDurationForWorkInMins);
    return count > 0;
  }

  private async Task<PeriodContext[]> GetAvailablePeriodsAsync(
    long workCenterId,
    DateTimeOffset start,
    DateTimeOffset end,
    CancellationToken cancellationToken)
  {
    var schedule = scheduleService.GetSchedule(workCenterId);
    var periods = await dbContext.Session.Query.All<ScheduleShift>()
      .Where(x => x.Schedule.Id == schedule.Id)
      .Where(x => x.Start < end && x.End > start)
      .Select(shift => new PeriodContext(shift.Start, shift.End, new KeyContext<ScheduleShift>("productionTime", shift)))
      .OrderBy(x => x.StartDate)
      .ToArrayAsync(cancellationToken);
    var intervals = new[] { new PeriodContext(start, end) };
    var jobs = await dbContext.Session.Query.All<Job>()
      .Where(job => job.Equipment.Id == workCenterId)
      .Where(job => job.PlannedStart != null && job.PlannedEnd != null)
      .Where(job => job.PlannedStart < end && job.PlannedEnd > start)
      .Select(job => new PeriodContext(job.PlannedStart!.Value, job.PlannedEnd, new KeyContext<Job>("job", job)))
      .OrderBy(x => x.StartDate)
      .ToArrayAsync(cancellationToken);
    // The shifts are cut to the search window and then by the result of Completion over the work
    // center's planned jobs for the same window.
    return periods
      .Intersection(intervals)
      .Intersection(jobs.Completion(start, end))
      .ToArray();
  }
}
