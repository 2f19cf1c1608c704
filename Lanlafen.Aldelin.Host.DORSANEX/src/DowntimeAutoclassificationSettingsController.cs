using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// No Authorize attribute on this class; access rests on the Demand attributes of each action.
/// </summary>
[Route("api/[controller]")]
public class DowntimeAutoclassificationSettingsController(IDowntimeAutoclassificationSettingsService service)
  : Controller
{
  [HttpGet("get/{id}")]
  [Demand("000F43D7-28EA-4EF4-8069-5E38BB9FE41A", "1583CACC-4B1C-4B5C-B091-064EAB2CD160")]
  public DowntimeAutoclassificationSettingsViewModel Get(long id) => service.Get(id);

  /// <summary>
  /// Attach, detach and update all take the id in the route and require the write permission only.
  /// </summary>
  [HttpPost("attachToParent/{id}")]
  [Demand("1583CACC-4B1C-4B5C-B091-064EAB2CD160")]
  public void AttachToParent(long id) => service.AttachToParent(id);

  [HttpPost("detachFromParent/{id}")]
  [Demand("1583CACC-4B1C-4B5C-B091-064EAB2CD160")]
  public void DetachFromParent(long id) => service.DetachFromParent(id);

  [HttpPost("update/{id}")]
  [Demand("1583CACC-4B1C-4B5C-B091-064EAB2CD160")]
  public void Update(long id, [FromBody] DowntimeAutoclassificationSettingsInputModel model)
    => service.Update(id, model);
}
