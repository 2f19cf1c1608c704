/*
 * Exposes the approval workflow over HTTP. Each action resolves ApprovalService, the current-user
 * provider and the clock per request through FromServices. It passes the caller's SID and the
 * clock's current time to the service, so the service decides what the caller may see or change.
 * CanApprove works differently: it checks credentials sent in the body instead of the signed-in
 * user.
 */
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Security;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class ApprovalController : Controller
{
    [HttpGet("pending")]
    public ApprovalRequestModel[] GetPendingRequests([FromServices] ApprovalService approvalService, [FromServices] ICurrentUserProvider currentUserProvider, [FromServices] IDateTimeOffsetProvider clock)
    {
        var foremanSid = currentUserProvider.GetCurrentUserSid();
        return approvalService.GetPendingForForeman(foremanSid, clock.Now);
    }

    /// <summary>
    /// workCenterId is optional, and a null value is passed to the service unchanged.
    /// </summary>
    [HttpGet("count")]
    public int GetApprovalRequestsCount(long? workCenterId, [FromServices]ApprovalService approvalService, [FromServices]ICurrentUserProvider currentUserProvider, [FromServices]IDateTimeOffsetProvider clock)
    {
        var foremanSid = currentUserProvider.GetCurrentUserSid();
        return approvalService.GetPendingCountForForeman(foremanSid, workCenterId, clock.Now);
    }

    [HttpPost("create")]
    public ApprovalRequest CreateRequest([FromBody]CreateApprovalRequest createApprovalRequest, [FromServices] ApprovalService approvalService, [FromServices]ICurrentUserProvider currentUserProvider, [FromServices]IDateTimeOffsetProvider clock)
    {
        var requestedByUserSid = currentUserProvider.GetCurrentUserSid();
        // The requester is always the signed-in user; the body supplies only the action, job id
        // and data.
        return approvalService.CreateRequest(requestedByUserSid, createApprovalRequest.Action, createApprovalRequest.JobId, createApprovalRequest.Data, clock.Now);
    }

    [HttpPost("{requestId}/approve")]
    public void ApproveRequest(long requestId, [FromServices] ApprovalService approvalService, [FromServices]ICurrentUserProvider currentUserProvider, [FromServices]IDateTimeOffsetProvider clock)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        approvalService.ApproveRequest(requestId, userSid, clock.Now);
    }

    [HttpPost("{id}/delete")]
    public void Delete(long id, [FromServices] ApprovalService approvalService, [FromServices]ICurrentUserProvider currentUserProvider, [FromServices]IDateTimeOffsetProvider clock)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        approvalService.RemoveRequest(id, userSid, clock.Now);
    }

    [HttpPost("{requestId}/canApprove")]
    public bool CanApprove(long requestId, [FromBody] OperatorLoginModel credentials, [FromServices] ApprovalService approvalService, [FromServices]ISecurityService securityService, [FromServices]IDateTimeOffsetProvider clock)
    {
        try
        {
            // The SID comes from the credentials in the body, not from the current user, so the
            // check can be made for someone other than the caller. A SecurityException from either
            // call yields false instead of an error; other exceptions propagate.
            var sid = securityService.GetAuthorizedUserSID(credentials, true);
            return approvalService.CanApprove(sid, requestId, clock.Now);
        }
        catch (SecurityException)
        {
            return false;
        }
    }
}
