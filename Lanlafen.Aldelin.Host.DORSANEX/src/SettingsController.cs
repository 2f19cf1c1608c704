/*
 * Reads settings for a set of SIDs and saves edited settings through IHostSettingsService. Any
 * authenticated user may read, while saving also demands ManageSettings.
 */
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class SettingsController : Controller
{
    private readonly IHostSettingsService settingsService;

    public SettingsController(IHostSettingsService settingsService)
    {
        this.settingsService = settingsService;
    }

    [HttpPost("getSettings")]
    public SimpleSetting[] GetSettings([FromBody] Guid[] sids)
    {
        return settingsService.Get(sids);
    }

    [Demand(DORSANEXPermission.ManageSettings)]
    [HttpPost("save")]
    public void Save([FromBody] SettingEditModel[] models)
    {
        settingsService.Save(models);
    }
}
