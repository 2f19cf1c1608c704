/*
 * Serves work-center, operator and mechanic lookups, each scoped to the calling user. Every action
 * gets MasterDataProvider and ICurrentUserProvider injected per call through [FromServices]. It
 * reads the current user's SID first and passes it as the first argument to the provider, so what
 * a caller sees depends on that SID as well as on any ids in the request. Enumerable results are
 * turned into arrays with ToArray before they are returned.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class MasterController : Controller
{
    /// <summary>
    /// This is a POST with no body, and the provider receives only the user SID.
    /// </summary>
    [HttpPost("workCenters")]
    public WorkCenterCard[] GetWorkCenters(
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetWorkCentersCards(userSid).ToArray();
    }

    /// <summary>
    /// Calls the same provider method as GetWorkCenters, but with the boolean argument set to true
    /// and the id list taken from the body; the route labels this withOpenRegistrations.
    /// </summary>
    [HttpPost("workCenters/withOpenRegistrations")]
    public WorkCenterCard[] GetWorkCentersWithOpenRegistrations(
        [FromBody] long[] workCenterIds,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetWorkCentersCards(userSid, true, workCenterIds).ToArray();
    }

    /// <summary>
    /// Uses a separate provider method rather than a flag, and passes the body's id list alongside
    /// the SID.
    /// </summary>
    [HttpPost("workCenters/availableForRegistrations")]
    public WorkCenterCard[] GetWorkCentersAvailableForRegistrations(
        [FromBody] long[] workCenterIds,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetAvailableWorkCentersForRegistrations(userSid, workCenterIds).ToArray();
    }

    [HttpGet("workCenters/{workCenterId}")]
    public WorkCenterCard GetWorkCenter(long workCenterId,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetWorkCenterCard(userSid, workCenterId);
    }

    /// <summary>
    /// Returns the provider's array directly, with no ToArray, because GetMechanics already yields
    /// an array.
    /// </summary>
    [HttpGet("workCenters/{workCenterId}/mechanics")]
    public PersonnelWithPositionInfoDto[] GetMechanics(long workCenterId,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetMechanics(userSid, workCenterId);
    }

    /// <summary>
    /// The operator ids come from the request body, so a POST is used for what is a lookup.
    /// </summary>
    [HttpPost("operators")]
    public OperatorCard[] GetOperators(
        [FromBody] long[] operatorIds,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetOperatorsCards(userSid, operatorIds).ToArray();
    }

    /// <summary>
    /// GET api/Master/operators/availableForShift is matched by GetAvailableOperatorsForShift, not
    /// by this action. ASP.NET Core routing ranks a literal segment above a parameter such as
    /// {operatorId}.
    /// </summary>
    [HttpGet("operators/{operatorId}")]
    public OperatorCard GetOperator(long operatorId,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetOperatorCard(userSid, operatorId);
    }

    [HttpGet("operators/availableForShift")]
    public PersonnelWithPositionInfoDto[] GetAvailableOperatorsForShift(
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetAvailableOperatorsForShift(userSid);
    }

    /// <summary>
    /// Calls the same provider method as GetAvailableOperatorsForShift, with the work center id
    /// added as a second argument.
    /// </summary>
    [HttpGet("workCenters/{workCenterId}/operators/availableForShift")]
    public PersonnelWithPositionInfoDto[] GetAvailableOperatorsForShiftForWorkCenter(long workCenterId,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetAvailableOperatorsForShift(userSid, workCenterId);
    }

    /// <summary>
    /// Mirrors the previous lookup: given an operator id from the route, it returns the work-center
    /// cards the provider offers for that operator's shift.
    /// </summary>
    [HttpGet("operators/{operatorId}/workCenters/availableForShift")]
    public WorkCenterCard[] GetAvailableWorkCentersForOperatorShift(long operatorId,
        [FromServices] MasterDataProvider masterDataProvider,
        [FromServices] ICurrentUserProvider currentUserProvider)
    {
        var userSid = currentUserProvider.GetCurrentUserSid();
        return masterDataProvider.GetAvailableWorkCentersForOperatorShift(userSid, operatorId).ToArray();
    }
}
