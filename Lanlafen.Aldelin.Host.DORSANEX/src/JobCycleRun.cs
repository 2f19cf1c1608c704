/*
 * Tracks one run of a job's cycle: the job, status, start and end times, operators, a sort order
 * and the operation runs that belong to it. The constructor marks the run started at the given
 * timestamp. Resume moves a suspended run back to started, and GetCurrentOperation finds the
 * operation run that is still open.
 */
using System;
using System.Linq.Expressions;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class JobCycleRun : DORSANEXDomainObject
  {
    [Field(Nullable = false, NullableOnUpgrade = true)]
    [NotNullConstraint]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
    public Job Job { get; set; }

    [Field]
    [Association(PairTo = nameof(JobOperationRun.CycleRun), OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Deny)]
    public DORSANEXEntitySet<JobOperationRun> OperationRuns { get; set; }

    [Field]
    public OperationStatus Status { get; set; }

    [Field]
    public DateTimeOffset StartTime { get; set; }

    [Field]
    public DateTimeOffset? EndTime { get; set; }

    [Field]
    public int Order { get; set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public User StartOperator { get; set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public User EndOperator { get; set; }

    [Field]
    public QuantityField Quantity { get; set; }

    public void Resume()
    {
      // Resume is valid only from Suspended; any other status, including Started, throws and
      // leaves the status unchanged.
      if (Status != OperationStatus.Suspended)
        throw new InvalidOperationException();

      Status = OperationStatus.Started;
    }

    public JobOperationRun GetCurrentOperation()
    {
      // An open operation has no EndTime; SingleOrDefault gives null when none is open and throws
      // when more than one is.
      return OperationRuns.SingleOrDefault(x => x.EndTime == null);
    }

    public JobCycleRun(Job job, DateTimeOffset timestamp, User currentOperator)
    {
      Job = job ?? throw new ArgumentNullException(nameof(job));
      Status = OperationStatus.Started;
      StartTime = timestamp;
      StartOperator = currentOperator;
    }
  }
}
