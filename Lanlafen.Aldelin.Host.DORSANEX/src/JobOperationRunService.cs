/*
 * Creates and advances job operation runs and records their data input values, reading entities
 * through the ambient ORM Query and resolving operators from SIDs via the user store. A run moves
 * from Started to Suspended and back, and each move appends a new run period; it ends as Completed
 * with an end time. GetCurrent treats any run without an EndTime as the open one, so once a run is
 * completed, neither GetCurrent nor CompleteCurrent finds it. Create picks the run type from the
 * operation subtype and the owner from the job's current cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobOperationRunService : IJobOperationRunService
  {
    private readonly IJobCycleRunService cycleService;
    private readonly IUserStore userStore;

    public IQueryable<JobOperationRun> GetByJob(Job job)
    {
      return Query.All<JobOperationRun>()
        .Where(x => x.Job == job);
    }

    public IQueryable<JobOperationRun> GetByJob(long jobId)
    {
      return Query.All<JobOperationRun>()
        .Where(x => x.Job.Id == jobId);
    }

    public void SetOperationData(long operationRunId, IDictionary<long, object> data, string userSid,
      DateTimeOffset timestamp)
    {
      // A missing run throws EntityNotFoundException, so no values are written.
      var run = Query.SingleOrDefault<DataInputJobTechnologyOperationRun>(operationRunId)
        ?? throw new EntityNotFoundException<DataInputJobTechnologyOperationRun>(operationRunId);

      var user = this.userStore.GetUserBySid<User>(userSid);

      // Each key is a field Id. An existing item for that field is overwritten; otherwise a new
      // item is added only if the run's operation is a data input one that declares the field, and
      // any other key is skipped. Values are stored as ToString text, and null stays null.
      // Example: {5: 12.5, 9: null}, with an item for field 5 only and field 9 declared, gives
      // item 5 the value "12.5" and a new item 9 with a null value.
      foreach (var pair in data)
      {
        var item = run.Items.FirstOrDefault(x => x.Field.Id == pair.Key);
        if (item != null)
        {
          item.Value = pair.Value?.ToString();
          item.Operator = user;
          item.Timestamp = timestamp;
          continue;
        }

        if (run.TechnologyOperation is DataInputTechnologyOperation technologyOperation &&
          technologyOperation.Fields.FirstOrDefault(x => x.Id == pair.Key) is TechnologyOperationInputField field)
        {
          var newItem = new DataInputItem(field, run)
          {
            Value = pair.Value?.ToString(),
            Operator = user,
            Timestamp = timestamp
          };
          run.Items.Add(newItem);
        }
      }
    }

    public JobOperationRun GetCurrent(Job job)
    {
      // No ordering is applied, so if several runs of the job are open, any one of them may be
      // returned.
      return Query.All<JobOperationRun>().FirstOrDefault(x => x.Job == job && x.EndTime == null);
    }

    public JobOperationRun Create(Job job, TechnologyOperation technologyOperation, DateTimeOffset timestamp,
      string currentOperatorSid, JobRunPeriod jobRunPeriod)
    {
      // Runs of cycle operations attach to the job's current cycle when there is one, and any
      // other run to the job itself.
      var cycle = this.cycleService.GetCurrent(job);
      var currentOperator = this.userStore.GetUserBySid<User>(currentOperatorSid);

      if (cycle == null || !technologyOperation.IsCycleOperation())
      {
        // Only these four operation kinds are recognised; any other subtype throws
        // ArgumentOutOfRangeException, as in the cycle branch below.
        switch (technologyOperation)
        {
          case DataInputTechnologyOperation op:
            return new DataInputJobTechnologyOperationRun(job, op, timestamp, currentOperator, jobRunPeriod);
          case NCProgramTechnologyOperation op:
            return new NcProgramJobTechnologyOperationRun(job, op, timestamp, currentOperator, jobRunPeriod);
          case QualityControlTechnologyOperation op:
            return new QualityControlJobTechnologyOperationRun(job, op, timestamp, currentOperator, jobRunPeriod);
          case TextTechnologyOperation op:
            return new TextJobTechnologyOperationRun(job, op, timestamp, currentOperator, jobRunPeriod);
          default: throw new ArgumentOutOfRangeException();
        }
      }

      switch (technologyOperation)
      {
        case DataInputTechnologyOperation op:
          return new DataInputJobTechnologyOperationRun(cycle, op, timestamp, currentOperator, jobRunPeriod);
        case NCProgramTechnologyOperation op:
          return new NcProgramJobTechnologyOperationRun(cycle, op, timestamp, currentOperator, jobRunPeriod);
        case QualityControlTechnologyOperation op:
          return new QualityControlJobTechnologyOperationRun(cycle, op, timestamp, currentOperator, jobRunPeriod);
        case TextTechnologyOperation op:
          return new TextJobTechnologyOperationRun(cycle, op, timestamp, currentOperator, jobRunPeriod);
        default: throw new ArgumentOutOfRangeException();
      }
    }

    public void Suspend(JobOperationRun run, JobRunPeriod newRunPeriod)
    {
      // Only a Started run can be suspended; a Suspended or Completed one throws
      // InvalidOperationException.
      if (run.Status != OperationStatus.Started)
      {
        throw new InvalidOperationException();
      }

      run.Status = OperationStatus.Suspended;
      run.JobRunPeriods.Add(newRunPeriod);
    }

    public void Resume(JobOperationRun run, JobRunPeriod newRunPeriod)
    {
      if (run.Status != OperationStatus.Suspended)
      {
        throw new InvalidOperationException();
      }

      run.Status = OperationStatus.Started;
      run.JobRunPeriods.Add(newRunPeriod);
    }

    public void Complete(JobOperationRun run, DateTimeOffset timestamp, string operatorSid, ReferenceBookReasonsOfOvertime overtimeReason)
    {
      // Both active states may be completed, but completing an already Completed run throws.
      // Unlike Suspend and Resume, no run period is added here.
      if (run.Status != OperationStatus.Started && run.Status != OperationStatus.Suspended)
      {
        throw new InvalidOperationException();
      }

      var @operator = this.userStore.GetUserBySid<User>(operatorSid);
      run.Status = OperationStatus.Completed;
      run.EndTime = timestamp;
      run.EndOperator = @operator;
      run.OvertimeReason = overtimeReason;
    }

    public void CompleteCurrent(Job job, DateTimeOffset timestamp, string operatorSid, ReferenceBookReasonsOfOvertime overtimeReason)
    {
      var run = GetCurrent(job);
      // When the job has no open run, nothing is done and no error is raised.
      if (run == null)
      {
        return;
      }
      Complete(run, timestamp, operatorSid, overtimeReason);
    }

    public JobOperationRunService(IJobCycleRunService cycleService, IUserStore userStore)
    {
      this.cycleService = cycleService;
      this.userStore = userStore;
    }
  }

}
