/*
 * Exposes downtime autoclassification settings over HTTP. Each action passes its arguments
 * unchanged to the injected service and returns whatever the service returns, so validation and
 * persistence happen there. Reads use GET, while attach, detach, update and reset use POST with
 * the id taken from the route.
 */
using DORSANEX.Core.Contracts;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The ManageDrivers permission is declared once here at class level and covers every action below.
/// </summary>
[Demand(DORSANEXPermission.ManageDrivers)]
[Route("api/[controller]")]
public class AutoclassificationDowntimeSettingsController : Controller
{
  private readonly IAutoclassificationDowntimeSettingsService service;

  public AutoclassificationDowntimeSettingsController(IAutoclassificationDowntimeSettingsService service)
  {
    this.service = service;
  }

  [HttpGet("getSystemSettings")]
  public AutoclassificationDowntimeSettingsViewModel GetSystemSettings() =>
    service.GetSystemSettings();

  [HttpGet("get/{id}")]
  public AutoclassificationDowntimeSettingsViewModel Get(long id) =>
    service.Get(id);

  [HttpPost("attachToParent/{id}")]
  public void AttachToParent(long id) =>
    service.AttachToParent(id);

  [HttpPost("detachFromParent/{id}")]
  public void DetachFromParent(long id) =>
    service.DetachFromParent(id);

  [HttpPost("update/{id}")]
  public void Update(long id, [FromBody] AutoclassificationDowntimeSettingsInputModel model) =>
    service.Update(id, model);

  [HttpPost("resetEnterpriseSettings/{id}")]
  public void ResetEnterpriseSettings(long id) =>
    service.ResetEnterpriseSettings(id);
}
