/*
 * Handles Signals2 handler scripts under api/signals2/handlers with the generic base actions. It
 * overrides PutAsync so that a handler the scheduler reports as working has its script text
 * cleared before the base edit and scheduling. It adds a names list read from the CRUD service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Demand(DORSANEXPermission.ManageSignals)]
[Route("api/signals2/handlers")]
public class Signals2HandlerController : Signals2Controller<Signals2ScriptHandler, Signals2HandlerDto>
{
    public Signals2HandlerController(
        ISignals2Scheduler scheduler,
        Signals2CrudServiceBase<Signals2ScriptHandler, Signals2HandlerDto> crudService,
        ISystemSessionExecutor systemSessionExecutor,
        ISignals2UrlScriptProvider urlScriptProvider,
        IInScopeExecutor<Signals2CrudServiceBase<Signals2ScriptHandler, Signals2HandlerDto>> inScope)
        : base(Signals2Type.Handler, crudService, scheduler, urlScriptProvider, inScope)
    {
    }
    public override async Task<Signals2GeneralDto> PutAsync([FromBody] Signals2HandlerDto dto)
    {
        // Id must be non-null here; .Value throws before any edit if it is missing.
        if (scheduler.IsWork(dto.Id!.Value, Type))
        {
            // While the handler is working, the edit goes on with a null ScriptText instead of the
            // submitted script.
            dto.Script.ScriptText = null;
        }
        return await base.PutAsync(dto);
    }

    [HttpGet("names")]
    public IEnumerable<Signals2ScriptBaseDto> Names()
    {
        return crudService.GetNames();
    }

    protected override Signals2HandlerDto ToDto(Signals2GeneralDto generalDto)
    {
        return new Signals2HandlerDto(generalDto);
    }
}
