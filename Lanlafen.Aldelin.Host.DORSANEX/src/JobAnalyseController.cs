/*
 * Serves the analysis views of a job: summary, output, foremen, operators, suspends, tickets,
 * ticket stages, operation runs, their input fields and the shift schedule. Apart from the
 * summary, each action takes a collection from IJobAnalyseService. It turns that collection into a
 * grid result with ToGridRequestResult, applying the grid options posted in the body. The route id
 * is a job id except for ticket detail and operation input fields.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class JobAnalyseController : Controller
{
    private readonly IJobAnalyseService jobAnalyseService;

    public JobAnalyseController(IJobAnalyseService jobAnalyseService)
    {
        this.jobAnalyseService = jobAnalyseService;
    }

    [HttpGet("getJobSummary/{jobId}")]
    public JobSummary GetJobSummary(long jobId)
    {
        return jobAnalyseService.GetJobSummary(jobId);
    }

    [HttpPost("getJobOutput/{jobId}")]
    public GridRequestResult<JobOutputDetail> GetOutput(long jobId, [FromBody]GridRequestOptions gridOptions)
    {
        // The three lowercase quantity paths the client sends are mapped to their capitalized
        // member paths. For example, "quantity.accepted" becomes "Quantity.Accepted", while any
        // other name, such as "name", passes through unchanged.
        return jobAnalyseService.GetOutput(jobId).ToGridRequestResult(gridOptions,
            fieldName => fieldName switch
            {
                "quantity.undefined" => "Quantity.Undefined",
                "quantity.accepted" => "Quantity.Accepted",
                "quantity.rejected" => "Quantity.Rejected",
                _ => fieldName,
            });
    }

    [HttpPost("getForemen/{jobId}")]
    public GridRequestResult<ForemanPeriod> GetForemen(long jobId, [FromBody]GridRequestOptions gridOptions)
    {
        // Here and in the actions below no renamer is passed, so ToGridRequestResult uses its
        // default handling of field names.
        return jobAnalyseService.GetForemen(jobId).ToGridRequestResult(gridOptions);
    }

    [HttpPost("getOperators/{jobId}")]
    public GridRequestResult<OperatorPeriod> GetOperators(long jobId, [FromBody]GridRequestOptions gridOptions)
    {
        return jobAnalyseService.GetOperators(jobId).ToGridRequestResult(gridOptions);
    }

    [HttpPost("getSuspends/{jobId}")]
    public GridRequestResult<SuspendPeriod> GetSuspends(long jobId, [FromBody]GridRequestOptions gridOptions)
    {
        return jobAnalyseService.GetSuspends(jobId).ToGridRequestResult(gridOptions);
    }

    [HttpPost("getTickets/{jobId}")]
    public GridRequestResult<TicketPeriod> GetTickets(long jobId, [FromBody]GridRequestOptions gridOptions)
    {
        return jobAnalyseService.GetTickets(jobId).ToGridRequestResult(gridOptions);
    }

    [HttpPost("getTicketDetail/{ticketId}")]
    public GridRequestResult<TicketStagePeriod> GetTicketDetail(long ticketId, [FromBody]GridRequestOptions gridOptions)
    {
        // Keyed by a ticket id rather than a job id.
        return jobAnalyseService.GetTicketDetail(ticketId).ToGridRequestResult(gridOptions);
    }

    [HttpPost("getOperations/{jobId}")]
    public GridRequestResult<JobOperationRunPeriod> GetOperations(long jobId, [FromBody]GridRequestOptions gridOptions)
    {
        var operations = jobAnalyseService.GetOperations(jobId);
        return operations.ToGridRequestResult(gridOptions);
    }

    [HttpPost("getOperationInputFields/{operationRunId}")]
    public GridRequestResult<JobOperationRunInputField> GetOperationInputFields(long operationRunId, [FromBody]GridRequestOptions gridOptions)
    {
        // Keyed by an operation run id rather than a job id.
        var fields = jobAnalyseService.GetOperationInputFields(operationRunId);
        return fields.ToGridRequestResult(gridOptions);
    }

    [HttpPost("getSchedule/{jobId}")]
    public GridRequestResult<JobScheduleShiftInfo> GetSchedule(long jobId, [FromBody]GridRequestOptions gridOptions)
    {
        var schedule = jobAnalyseService.GetSchedule(jobId).ToGridRequestResult(gridOptions);
        return schedule;
    }
}
