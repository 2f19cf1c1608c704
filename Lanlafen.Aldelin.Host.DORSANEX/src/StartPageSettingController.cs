/*
 * HTTP endpoints for reading and saving users' start page settings, each delegating directly to
 * StartPageSettingsService. Get and GetPageTypes take the user SID as a query parameter rather
 * than from the signed-in user. Save handles one user's model and BulkSave handles a batch.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class StartPageSettingController : Controller
{
    private readonly StartPageSettingsService startPageSettingsService;

    public StartPageSettingController(StartPageSettingsService startPageSettingsService)
    {
        this.startPageSettingsService = startPageSettingsService;
    }

    /// <summary>
    /// userSid is bound from the query string and passed on without checks.
    /// </summary>
    [HttpGet("get")]
    public StartPageSettingsModel Get(string userSid)
    {
        return this.startPageSettingsService.Get(userSid);
    }

    [HttpPost("save")]
    public StartPageSettingsModel Save([FromBody] UserStartPageSettingsModel model)
    {
        return this.startPageSettingsService.Save(model);
    }

    /// <summary>
    /// Bulk saving also requires the EditUser permission, on top of the class-level Authorize.
    /// </summary>
    [HttpPost("bulkSave")]
    [Demand(SubjectPermission.EditUser)]
    public void BulkSave([FromBody] UserStartPageSettingsModel[] models)
    {
        this.startPageSettingsService.BulkSave(models);
    }

    /// <summary>
    /// allTypes defaults to false when the query leaves it out; the service decides what it
    /// changes.
    /// </summary>
    [HttpGet("getPageTypes")]
    public IReadOnlyCollection<SelectItem<long>> GetPageTypes(string userSid, bool allTypes = false)
    {
        return this.startPageSettingsService.GetPageTypes(userSid, allTypes);
    }
}
