/*
 * Manages which downtime, suspend, overtime and underproduction reasons are available, both per
 * equipment and per structural unit. Reads for equipment need only authentication. Settings reads
 * list both the view and the manage enterprise-structure permissions, and every change demands the
 * manage permission. Most actions first load the structural unit by id through
 * IStructuralUnitService, then hand it with the reason type to IAvailableReasonService.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class AvailableReasonController : Controller
{
    private readonly IAvailableReasonService availableReasonService;
    private readonly IStructuralUnitService structuralUnitService;

    public AvailableReasonController(IAvailableReasonService availableReasonService, IStructuralUnitService structuralUnitService)
    {
        this.availableReasonService = availableReasonService;
        this.structuralUnitService = structuralUnitService;
    }

    /// <summary>
    /// The reason type picks one of four service calls. The Get action below instead passes the
    /// type straight to the service.
    /// </summary>
    [HttpGet("getForEquipment/{equipmentId}/{reasonType}")]
    public ReasonDto[] GetForEquipment(long equipmentId, AvailableReasonType reasonType)
    {
        // Every other enum value throws NotSupportedException.
        return reasonType switch
        {
            AvailableReasonType.DowntimeReason => availableReasonService.GetAvailableDowntimeReasons(equipmentId),
            AvailableReasonType.OperationRunSuspendReason => availableReasonService.GetAvailableSuspendReasons(equipmentId),
            AvailableReasonType.OvertimeReason => availableReasonService.GetAvailableOvertimeReasons(equipmentId),
            AvailableReasonType.UnderproductionReason => availableReasonService.GetAvailableUnderproductionReasons(equipmentId),
            _ => throw new NotSupportedException($"AvailableReasonType {reasonType} is not supported")
        };
    }

    [HttpGet("getSystemSettings")]
    [Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
    public AvailableReasonSystemSettings GetSystemSettings()
    {
        return availableReasonService.GetSystemSettings();
    }

    [HttpGet("get/{id}/{reasonType}")]
    [Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
    public AvailableReasonStoreDto Get(long id, AvailableReasonType reasonType)
    {
        // The id is turned into a structural unit before the service call; the attach, detach and
        // update actions do the same.
        var structuralUnit = structuralUnitService.GetStructuralUnit(id);

        return availableReasonService.Get(structuralUnit, reasonType);
    }

    [HttpPost("attachToParent/{id}/{reasonType}")]
    [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
    public void AttachToParent(long id, AvailableReasonType reasonType)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id);

        availableReasonService.AttachToParent(structuralUnit, reasonType);
    }

    [HttpPost("detachFromParent/{id}/{reasonType}")]
    [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
    public void DetachFromParent(long id, AvailableReasonType reasonType)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id);

        availableReasonService.DetachFromParent(structuralUnit, reasonType);
    }

    [HttpPost("update/{id}/{reasonType}")]
    [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
    public void Update(long id, AvailableReasonType reasonType, [FromBody] long[] reasonIds)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id);

        availableReasonService.Update(structuralUnit, reasonType, reasonIds);
    }

    [HttpPost("resetEnterpriseSettings/{id}/{reasonType}")]
    [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
    public void ResetEnterpriseSettings(long id, AvailableReasonType reasonType)
    {
        // Unlike the other writes, this passes the raw id to the service without a structural-unit
        // lookup.
        availableReasonService.ResetEnterpriseSettings(id, reasonType);
    }
}
