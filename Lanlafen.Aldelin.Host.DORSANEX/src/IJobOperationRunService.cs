/*
 * Manages technology operation runs of a job: creating one inside a run period, listing by job,
 * getting the current run, storing operation data, and completing, suspending or resuming a run.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobOperationRunService
{
    JobOperationRun Create(Job job, TechnologyOperation technologyOperation, DateTimeOffset timestamp, string currentOperatorSid, JobRunPeriod jobRunPeriod);

    IQueryable<JobOperationRun> GetByJob(Job job);

    IQueryable<JobOperationRun> GetByJob(long jobId);

    /// <summary>
    /// Data is keyed by long ids and saved with the user SID and timestamp.
    /// </summary>
    void SetOperationData(long operationRunId, IDictionary<long, object> data, string userSid, DateTimeOffset timestamp);

    JobOperationRun GetCurrent(Job job);

    /// <summary>
    /// Completion takes an overtime reason alongside the timestamp and operator.
    /// </summary>
    void Complete(JobOperationRun run, DateTimeOffset timestamp, string operatorSid, ReferenceBookReasonsOfOvertime overtimeReason);

    void CompleteCurrent(Job job, DateTimeOffset timestamp, string operatorSid, ReferenceBookReasonsOfOvertime overtimeReason);

    /// <summary>
    /// Suspend and Resume each take a new run period along with the run.
    /// </summary>
    void Suspend(JobOperationRun run, JobRunPeriod newRunPeriod);

    void Resume(JobOperationRun run, JobRunPeriod newRunPeriod);
}
