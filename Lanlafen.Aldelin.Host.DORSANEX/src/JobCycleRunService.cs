/*
 * Tracks the cycle runs of a job as a small state machine: a run is created with the next order
 * number, moves between Started and Suspended, and ends as Completed with an end time and end
 * operator. The open run of a job is the one without an end time, which is how CompleteCurrent
 * finds the run to close. Operators are resolved from their SID through the user store when a run
 * is created or completed.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobCycleRunService : IJobCycleRunService {
    private readonly IUserStore userStore;

    public JobCycleRun Create(Job job, DateTimeOffset timestamp, string userSid) {
        // Order is one more than the number of runs already found for the job, e.g. two earlier
        // runs give 3; whether an open run already exists is not checked.
        var currentNo = Query.All<JobCycleRun>().Where(x => x.Job == job).Count() + 1;
        var startOperator = userStore.GetUserBySid<User>(userSid, false);
        return new JobCycleRun(job, timestamp, startOperator) {
                Order = currentNo
            };
    }

    public JobCycleRun GetCurrent(Job job) {
        // Complete sets EndTime, so completed runs never match here; if several runs match, the
        // first one returned is used.
        return Query.All<JobCycleRun>().FirstOrDefault(x => x.Job == job && x.EndTime == null);
    }

    public IQueryable<JobCycleRun> GetByJob(Job job) {
        return Query.All<JobCycleRun>().Where(x => x.Job == job);
    }

    public IQueryable<JobCycleRun> GetByJob(long jobId) {
        return Query.All<JobCycleRun>().Where(x => x.Job.Id == jobId);
    }

    public void CompleteCurrent(Job job, DateTimeOffset timestamp, string currentOperatorSid) {
        var current = GetCurrent(job);
        // Having no open run is not an error; the call simply does nothing.
        if (current == null) {
            return;
        }
        Complete(current, timestamp, currentOperatorSid);
    }

    public void Complete(JobCycleRun cycle, DateTimeOffset timestamp, string currentOperatorSid) {
        // Only Started or Suspended runs can complete; any other status, including Completed,
        // throws.
        if (cycle.Status != OperationStatus.Started && cycle.Status != OperationStatus.Suspended) {
            throw new InvalidOperationException();
        }
        var currentOperator = userStore.GetUserBySid<User>(currentOperatorSid, false);
        cycle.Status = OperationStatus.Completed;
        cycle.EndTime = timestamp;
        cycle.EndOperator = currentOperator;
    }

    public void Suspend(JobCycleRun cycle) {
        // Suspend and Resume only toggle between Started and Suspended and leave EndTime unset, so
        // a suspended run is still returned by GetCurrent.
        if (cycle.Status != OperationStatus.Started) {
            throw new InvalidOperationException();
        }
        cycle.Status = OperationStatus.Suspended;
    }

    public void Resume(JobCycleRun cycle) {
        if (cycle.Status != OperationStatus.Suspended) {
            throw new InvalidOperationException();
        }
        cycle.Status = OperationStatus.Started;
    }

    public JobCycleRunService(IUserStore userStore) {
        this.userStore = userStore;
    }
}
