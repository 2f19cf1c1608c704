/*
 * Gives read access to job analysis data: a summary plus IQueryable sets of foremen, operators,
 * operations, output, schedule shifts, suspends and tickets, mostly keyed by job id.
 */
using Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public interface IJobAnalyseService
    {
        JobSummary GetJobSummary(long jobId);

        IQueryable<ForemanPeriod> GetForemen(long jobId);

        /// <summary>
        /// Takes an operation run id rather than a job id.
        /// </summary>
        IQueryable<JobOperationRunInputField> GetOperationInputFields(long operationRunId);

        IQueryable<JobOperationRunPeriod> GetOperations(long jobId);

        IQueryable<OperatorPeriod> GetOperators(long jobId);

        IQueryable<JobOutputDetail> GetOutput(long jobId);

        IQueryable<JobScheduleShiftInfo> GetSchedule(long jobId);

        IQueryable<SuspendPeriod> GetSuspends(long jobId);

        /// <summary>
        /// Takes a ticket id rather than a job id.
        /// </summary>
        IQueryable<TicketStagePeriod> GetTicketDetail(long ticketId);

        IQueryable<TicketPeriod> GetTickets(long jobId);
    }
}
