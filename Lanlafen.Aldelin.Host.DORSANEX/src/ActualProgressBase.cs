/*
 * Turns job outputs on a work center into a piecewise production rate over a requested time range.
 * GetValue pulls the jobs with outputs, attaches their running periods, and cuts the output
 * timeline into quantity intervals. Each interval's quantity is divided by the operating hours
 * that actualOperationValue reports inside it. The rate is then multiplied back onto the operation
 * intervals. The result is empty when there are no jobs, an open pause precedes the latest output,
 * or no quantity intervals remain. Subclasses pass the selector that picks which quantity counts.
 */
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX;

using Lanlafen.Orm;

/// <summary>
/// Basic actual progress value calculation class.
/// </summary>
/// <seealso cref="Lanlafen.Aldelin.Host.DORSANEX.KpiBasicValueSource" />
public abstract class ActualProgressBase : KpiBasicValueSource
{
  /// <summary>
  /// Chooses the quantity counted per output, such as Accepted for good progress.
  /// </summary>
  protected readonly Func<TimestampedQuantity, decimal> selector;

  public override Interval<double>[] GetValue(long workCenterId, DateTimeOffset start, DateTimeOffset end)
  {
    JobKpiDto[] jobDtos = PullJobsWithOutputs(workCenterId, start, end);
    if (jobDtos.Length == 0) {
      return GetEmptyResult(start, end);
    }

    if (OverlapsWithJobPausePeriod(workCenterId, end, jobDtos)) {
      // An open pause means no settled progress yet, so the empty result spans the requested range.
      return GetEmptyResult(start, end);
    }

    var quantities = GetQuantityIntervals(workCenterId, start, end, jobDtos);
    if (quantities.Count == 0) {
      return GetEmptyResult(start, end);
    }

    DateTimeOffset intervalStart = quantities.First().Start;
    DateTimeOffset intervalEnd = quantities.Last().End.Value;
    Interval<double>[] actuals = actualOperationValue.GetValue(workCenterId, intervalStart, intervalEnd);
    // Operating hours per quantity interval: operation intervals of value 1 over 2 hours and 0
    // over 1 hour give 2.
    var weightedQuantities = actuals.Window(quantities)
      .Select(quantityInterval => {
        double approximatedSum = quantityInterval.Value.Sum(
          operationInterval => operationInterval.Value * (operationInterval.End.Value - operationInterval.Start).TotalHours);
        return new Interval<double>(quantityInterval.Start, quantityInterval.End, approximatedSum);
      });
    // Rate is quantity per operating hour: 30 units over 2 hours gives 15. It falls back to 0 when
    // either side is zero, which also avoids division by zero.
    var performances = quantities.Zip(weightedQuantities,
      (q, d) => Interval.New(q.Start, q.End, (q.Value, d.Value)))
      .ToArray()
      .Select(qd => new Interval<double>(qd.Start, qd.End, qd.Value.Item1 == 0.0 || qd.Value.Item2 == 0.0 ? 0.0 : qd.Value.Item1 / qd.Value.Item2));
    // Scaling by the operation value zeroes the rate while not operating, and leading zero
    // intervals are skipped.
    var calculated = performances.Merge(actuals, (productivity, isOperating) => isOperating * productivity)
      .SkipWhile(item => item.Value == 0.0)
      .FillNa(0, start);
    return calculated.ToArray();
  }

  private JobKpiDto[] PullJobsWithOutputs(long workCenterId, DateTimeOffset start, DateTimeOffset end)
  {
    // Outputs are grouped per job; ToArray ends the query before the DTOs are built from the
    // in-memory groups.
    var jobDtos = ActualProductionJobsOnEquipmentCrossed(workCenterId, start, end)
      .SelectMany(job => job.JobOutputs)
      .Select(jobOutput => new {
        JobId = jobOutput.Job.Id,
        JobActualStart = jobOutput.Job.ActualStart,
        Output = new TimestampedQuantity {
          Timestamp = jobOutput.Timestamp,
          Accepted = jobOutput.Quantity.Accepted,
          Undefined = jobOutput.Quantity.Undefined,
          Rejected = jobOutput.Quantity.Rejected
        }
      })
      .GroupBy(record => record.JobId)
      .ToArray()
      .Select(group => new JobKpiDto {
        Id = group.Key,
        ActualStart = group.First().JobActualStart!.Value,
        TimestampedOutputs = group.Select(record => record.Output).ToArray()
      })
      .ToArray();
    FillJobsRunPeriods(jobDtos);
    return jobDtos;
  }

  private static void FillJobsRunPeriods(JobKpiDto[] jobDtos)
  {
    // Only Running periods are loaded, ordered by start per job.
    long[] jobIds = jobDtos.Select(job => job.Id).ToArray();
    var runPeriodsQuery = Query.All<JobRunPeriod>()
      .Where(runPeriod => jobIds.Contains(runPeriod.Job.Id))
      .Where(runPeriod => runPeriod.Status == RunPeriodStatus.Running);
    var runPeriodsIndex = runPeriodsQuery
      .Select(runPeriod => new { JobId = runPeriod.Job.Id, Interval = new Interval<double>(runPeriod.Start, runPeriod.End, 1) })
      .GroupBy(record => record.JobId, record => record)
      .ToDictionary(group => group.Key, group => group
        .Select(record => record.Interval)
        .OrderBy(interval => interval.Start)
        .DistinctUntilChanged()
        .ToArray());
    foreach (JobKpiDto job in jobDtos) {
      // Jobs without running periods get an empty array, and GetQuantityForJob then yields none of
      // their outputs.
      job.RunPeriods = runPeriodsIndex.GetValueOrDefault(job.Id) ?? Array.Empty<Interval<double>>();
    }
  }

  private static bool OverlapsWithJobPausePeriod(long workCenterId, DateTimeOffset end, JobKpiDto[] jobDtos)
  {
    // The nullable cast makes Max return null on no outputs instead of throwing, so end is used
    // then.
    DateTimeOffset rightTimestamp = jobDtos.SelectMany(job => job.TimestampedOutputs).Max(output => (DateTimeOffset?) output.Timestamp) ?? end;
    return Query.All<JobRunPeriod>()
      .Where(runPeriod => runPeriod.Job.Equipment.Id == workCenterId)
      .Where(runPeriod => runPeriod.Status == RunPeriodStatus.Suspended)
      .Any(runPeriod => runPeriod.End == null && runPeriod.Start < rightTimestamp);
  }

  private List<Interval<double>> GetQuantityIntervals(long workCenterId, DateTimeOffset start, DateTimeOffset end, JobKpiDto[] jobDtos)
  {
    // The first interval starts at the earliest job start; each later one starts at the previous
    // output's timestamp.
    DateTimeOffset prev = jobDtos.Min(job => job.ActualStart);
    var quantities = jobDtos.SelectMany(GetQuantityForJob)
      .OrderBy(quantity => quantity.Timestamp)
      .Select(quantity => {
        var interval = new Interval<double>(prev, quantity.Timestamp, (double) selector(quantity));
        prev = quantity.Timestamp;
        return interval;
      })
      .ToList();
    // Walking backwards lets chained zero-length intervals carry their sum down to the nearest
    // earlier interval: intervals of 5 then 2 and 3 at the same instant give 10. Index 0 is never
    // merged.
    for (int i = quantities.Count - 1; i > 0; i--) { // merge zero length intervals with previous interval
      Interval<double> interval = quantities[i];
      DateTimeOffset intervalStart = interval.Start;
      DateTimeOffset? intervalEnd = interval.End;
      if (intervalEnd.HasValue && intervalStart == intervalEnd.GetValueOrDefault()) {
        quantities[i - 1].Value += interval.Value;
      }
    }

    // Captured before trimming, so it reflects the last output even if that lies outside the
    // range.
    DateTimeOffset? lastQuantityTimestamp = quantities
      .Select(quantity => quantity.End)
      .LastOrDefault();
    quantities = quantities
      .Where(quantity => quantity.End > start) // trim records ending before required interval
      .Where(quantity => quantity.Start < end) // trim records starting after required interval
      .Where(quantity => quantity.Start != quantity.End) // trim zero length records
      .ToList();

    // When outputs stop before end, a zero-quantity interval from the last output timestamp to end
    // is appended, but only if no production job crosses end.
    if (!lastQuantityTimestamp.HasValue || lastQuantityTimestamp.GetValueOrDefault() < end) {
      lastQuantityTimestamp ??= end;
      if (lastQuantityTimestamp < end) lastQuantityTimestamp = end;
      TimestampedQuantity? nextOutput = GetNextOutput(workCenterId, lastQuantityTimestamp.Value);
      if (nextOutput != null) {
        // After the Select has run, prev holds the last output timestamp, or the earliest job
        // start if there were no outputs.
        quantities.Add(new Interval<double>(prev, nextOutput.Timestamp, (double) selector(nextOutput)));
      }
    }

    return quantities;
  }

  private static IEnumerable<TimestampedQuantity> GetQuantityForJob(JobKpiDto jobDto)
  {
    Interval<double>[] operations = jobDto.RunPeriods;
    if (operations.Length == 0) {
      yield break;
    }

    // Zero-quantity points at each run start make the interval leading to a run's first output
    // begin at that run start, not at an earlier output.
    var artificialOutputs = operations.Select(operation => new TimestampedQuantity {Timestamp = operation.Start});
    TimestampedQuantity[] quantities = jobDto.TimestampedOutputs
      .Concat(artificialOutputs)
      .OrderBy(output => output.Timestamp)
      .ToArray();
    int currentOperationIndex = operations.Length - 1;
    Interval<double> currentOperation = operations[currentOperationIndex];
    // Outputs are scanned latest first while the run pointer only moves backwards. Each output is
    // matched to the latest run that starts at or before it.
    for (int i = quantities.Length - 1; i >= 0; i--) {
      var quantity = quantities[i];
      for (int j = currentOperationIndex; j >= 0; j--) {
        currentOperationIndex = j;
        currentOperation = operations[currentOperationIndex];
        if (currentOperation.Start <= quantity.Timestamp) break;
      }

      // An output earlier than the first run's start stops the scan, so it and all earlier outputs
      // are dropped.
      if (quantity.Timestamp < currentOperation.Start) break;
      if (currentOperation.End.HasValue) {
        DateTimeOffset? currentOperationEnd = currentOperation.End;
        DateTimeOffset quantityTimestamp = quantity.Timestamp;
        if (currentOperationEnd < quantityTimestamp) {
          // An output after a closed run's end is moved back to that end.
          quantity.Timestamp = currentOperation.End.Value;
        }
      }

      // Yielded newest first; the caller re-sorts by timestamp.
      yield return quantity;
    }
  }

  private TimestampedQuantity? GetNextOutput(long workCenterId, DateTimeOffset timestamp)
  {
    // A job still running at this instant means progress is unsettled, so no closing output is
    // produced.
    bool hasActualJobsOnTimestamp = ActualProductionJobsOnEquipmentCrossed(workCenterId, timestamp, timestamp).Any();
    if (hasActualJobsOnTimestamp) {
      return null;
    }

    return new TimestampedQuantity {
      Accepted = 0,
      Rejected = 0,
      Undefined = 0,
      Timestamp = timestamp,
    };
  }

  protected ActualProgressBase(Func<TimestampedQuantity, decimal> selector, string name) : base(name)
  {
    this.selector = selector;
  }

  /// <summary>
  /// Supplies the operating intervals used as the divisor and as the final multiplier.
  /// </summary>
  private readonly ActualOperationValue actualOperationValue = ActualOperationValue.Create();
}
