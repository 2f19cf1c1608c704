/*
 * Forwards each action to the settings service by id: get, attach to parent, detach from parent,
 * and update from a posted input model. Reading accepts view or manage enterprise-structure
 * permission; the three changing actions require manage.
 */
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Route("api/[controller]")]
public class DowntimeAutoclassificationSettingsController(IDowntimeAutoclassificationSettingsService service)
  : Controller
{
  [HttpGet("get/{id}")]
  [Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
  public DowntimeAutoclassificationSettingsViewModel Get(long id) => service.Get(id);

  [HttpPost("attachToParent/{id}")]
  [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
  public void AttachToParent(long id) => service.AttachToParent(id);

  [HttpPost("detachFromParent/{id}")]
  [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
  public void DetachFromParent(long id) => service.DetachFromParent(id);

  /// <summary>
  /// The target id comes from the route and the new values from the body.
  /// </summary>
  [HttpPost("update/{id}")]
  [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
  public void Update(long id, [FromBody] DowntimeAutoclassificationSettingsInputModel model)
    => service.Update(id, model);
}
