/*
 * Abstract base for one run of a technology operation within a job, either standalone or as part
 * of a cycle run. Each run holds a set of run periods, and the duration methods sum them, treating
 * a period with no End as still open. The two constructors are split by whether the operation is a
 * cycle operation: the job-based one refuses cycle operations and leaves CycleRun null, while the
 * cycle-based one requires a cycle operation and takes the job from the cycle run. Both mark the
 * run started and add the supplied first period.
 */
using System;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public abstract class JobOperationRun : DORSANEXDomainObject
  {
    [Field(Nullable = false, NullableOnUpgrade = true)]
    [NotNullConstraint]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
    public Job Job { get; set; }

    [Field]
    public JobCycleRun CycleRun { get; private set; }

    [Field(Nullable = false)]
    [NotNullConstraint]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
    public TechnologyOperation TechnologyOperation { get; private set; }

    [Field]
    public OperationStatus Status { get; set; }

    [Field]
    public DateTimeOffset StartTime { get; set; }

    [Field]
    public DateTimeOffset? EndTime { get; set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public User StartOperator { get; set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public User EndOperator { get; set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
    public ReferenceBookReasonsOfOvertime OvertimeReason { get; set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
    public DORSANEXEntitySet<MediaFile> ViewedMediaFiles { get; set; }

    [Field]
    [Association(PairTo = "JobTechnologyOperationRun", OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
    public DORSANEXEntitySet<JobRunPeriod> JobRunPeriods { get; set; }

    public JobRunPeriod GetCurrentRunPeriod()
    {
      // If several periods lack an End, the one with the latest Start is returned; the result is
      // null when all periods are closed or the set is empty.
      return JobRunPeriods.Where(x => x.End == null).OrderByDescending(x => x.Start).FirstOrDefault();
    }

    public TimeSpan GetCompletedRunPeriodsDuration()
    {
      // Open periods are skipped, so a running period adds nothing; e.g. closed periods of 10 and
      // 5 minutes plus one open period give 15 minutes.
      return JobRunPeriods.Where(p => p.End != null).ToArray().Aggregate(TimeSpan.Zero, (sum, x) => sum + (x.End.Value - x.Start));
    }

    public TimeSpan GetCompletedRunPeriodsDuration(RunPeriodStatus runPeriodStatus)
    {
      return JobRunPeriods.Where(p => p.End != null).Where(x => x.Status == runPeriodStatus).ToArray().Aggregate(TimeSpan.Zero, (sum, x) => sum + (x.End.Value - x.Start));
    }

    /// <summary>
    /// Unlike the completed sums, open periods count up to timestamp: a closed 10-minute period
    /// plus an open one started 3 minutes before timestamp gives 13 minutes.
    /// </summary>
    public TimeSpan GetTotalRunPeriodsDuration(DateTimeOffset timestamp)
    {
      var toReturn = TimeSpan.Zero;

      foreach (var run in JobRunPeriods)
      {
        if (run.End.HasValue)
          toReturn = toReturn.Add(run.End.Value - run.Start);
        else
          toReturn = toReturn.Add(timestamp - run.Start);
      }

      return toReturn;
    }

    protected JobOperationRun(Job job, TechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod operatorEquipmentJobRunPeriod)
    {
      if (technologyOperation.IsCycleOperation())
        throw new ArgumentException($"TechnologyOperation {technologyOperation.Name}({technologyOperation.Id}) is cycle operation.", nameof(technologyOperation));

      Job = job;
      TechnologyOperation = technologyOperation;
      Status = OperationStatus.Started;
      StartTime = timestamp;
      StartOperator = @operator;

      // The supplied period becomes the run's first entry in JobRunPeriods, the set the duration
      // methods read.
      JobRunPeriods.Add(operatorEquipmentJobRunPeriod);
    }

    protected JobOperationRun(JobCycleRun cycleRun, TechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod operatorEquipmentJobRunPeriod)
    {
      if (!technologyOperation.IsCycleOperation())
        throw new ArgumentException($"TechnologyOperation {technologyOperation.Name}({technologyOperation.Id}) is not cycle operation.", nameof(technologyOperation));

      CycleRun = cycleRun ?? throw new ArgumentNullException(nameof(cycleRun));
      // The job is taken from the cycle run, so no separate job argument is needed; a cycle run
      // whose Job is null is rejected.
      Job = cycleRun.Job ?? throw new ArgumentNullException(nameof(Job));
      TechnologyOperation = technologyOperation ?? throw new ArgumentNullException(nameof(technologyOperation));
      Status = OperationStatus.Started;
      StartTime = timestamp;
      StartOperator = @operator;

      JobRunPeriods.Add(operatorEquipmentJobRunPeriod);
    }
  }
}
