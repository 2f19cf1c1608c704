/*
 * Handles signal scripts of type CommonScript under api/signals2/commonScripts, reusing the
 * generic Signals2 CRUD and scheduling actions. It adds a recompile action and a state read, both
 * taken from the scheduler's common-script state. Because Type is CommonScript, the base CheckWork
 * never throws here, so script and URL edits are not blocked by a running check.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Demand(DORSANEXPermission.ManageSignals)]
[Route("api/signals2/commonScripts")]
public class Signals2CommonController : Signals2Controller<Signals2ScriptCommon, Signals2CommonDto>
{
    public Signals2CommonController(
        ISignals2Scheduler scheduler,
        Signals2CrudServiceBase<Signals2ScriptCommon, Signals2CommonDto> crudService,
        ISystemSessionExecutor systemSessionExecutor,
        ISignals2UrlScriptProvider urlScriptProvider,
        IInScopeExecutor<Signals2CrudServiceBase<Signals2ScriptCommon, Signals2CommonDto>> inScope)
        : base(Signals2Type.CommonScript, crudService, scheduler, urlScriptProvider, inScope)
    {
    }

    [HttpPut("reCompile")]
    public async Task<Signals2StateDto> ReCompile()
    {
        await scheduler.ReCompileCommonScriptsAsync();
        return scheduler.StateCommonScripts;
    }

    [HttpGet("state")]
    public Signals2StateDto State()
    {
        return scheduler.StateCommonScripts;
    }

    protected override Signals2CommonDto ToDto(Signals2GeneralDto generalDto)
    {
        return new Signals2CommonDto(generalDto);
    }
}
