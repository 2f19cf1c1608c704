/*
 * Device configuration endpoints: reading and writing a channel's device info, listing a device's
 * attributes, returning an owner's root device tree, and reconfiguring an owner's devices. Every
 * action runs synchronously and wraps its result in an already completed task. Reads accept either
 * view or manage enterprise-structure permission, while the two posts require manage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class DeviceController(
  IDatabaseContext dbContext,
  IChannelDeviceService channelDeviceService,
  IDeviceService deviceService,
  IEquipmentDataService equipmentDataService)
  : Controller
{
  [HttpGet("getChannelDeviceInfo/{workCenterId}/{channelNumber}")]
  [Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
  public Task<ActionResult<ChannelDeviceDto>> GetChannelDeviceInfo(long workCenterId, int channelNumber)
  {
    // The result starts as BadRequest and becomes Ok only when the work center resolves to
    // available equipment, so an unknown or unavailable work center gives 400. The channel lookup
    // then uses the equipment's driver identifier, not the work center id.
    var result = (ActionResult<ChannelDeviceDto>)BadRequest();
    if (equipmentDataService.TryGetAvailableEquipment(workCenterId, out EquipmentMainChannelModel equipment))
    {
      result = Ok(channelDeviceService.GetChannelDeviceInfo(equipment.DriverIdentifier, channelNumber));
    }

    return Task.FromResult(result);
  }

  [HttpPost("setChannelDeviceInfo")]
  [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
  public Task<ActionResult<ChannelDeviceDto>> SetChannelDeviceInfo(
    [FromBody] ChannelDeviceDto dto,
    [FromServices] ICurrentUserProvider userProvider)
  {
    // The caller's SID is passed along as the updater, and the response echoes the posted dto
    // rather than reading the stored state back.
    var updatedBy = userProvider.GetCurrentUserSid();
    channelDeviceService.SetChannelDeviceInfo(dto, updatedBy);
    return Task.FromResult<ActionResult<ChannelDeviceDto>>(Ok(dto));
  }

  [HttpGet("getDeviceAttributes/{deviceId}")]
  [Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
  public Task<ActionResult<DeviceAttributeModel[]>> GetDeviceAttributes(long deviceId)
  {
    var models = dbContext.Session.Query.Single<Device>(deviceId)
      .Attributes
      .Select(a => new DeviceAttributeModel(a))
      .ToArray();
    return Task.FromResult((ActionResult<DeviceAttributeModel[]>)Ok(models));
  }

  [HttpGet("getRootDevice/{ownerId}")]
  [Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
  public Task<ActionResult<DeviceTreeViewModel>> GetRootDevice(long ownerId)
  {
    var model = dbContext.Session.Query.Single<ISettingEventStorageBase>(ownerId);
    // An owner with no root device still gets an Ok result, with a null body instead of a tree.
    var rootDevice = model.RootDevice == null
      ? null
      : new DeviceTreeViewModel(model.RootDevice);
    return Task.FromResult((ActionResult<DeviceTreeViewModel>)Ok(rootDevice));
  }

  [HttpPost("reconfigure/{ownerId}")]
  [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
  public Task<ActionResult<string>> Reconfigure(long ownerId)
  {
    var model = dbContext.Session.Query.Single<ISettingEventStorageBase>(ownerId);
    // Devices are updated from the owner's settings first; only then is the owner's name returned
    // to the caller.
    deviceService.UpdateDevices(model);
    return Task.FromResult((ActionResult<string>)Ok(model.GetName()));
  }
}
