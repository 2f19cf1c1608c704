using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Demand(DORSANEXPermission.ManageSignals)]
[Route("api/signals2/triggers")]
public class Signals2TriggerController : Signals2Controller<Signals2ScriptTrigger, Signals2TriggerDto>
{
    /// <summary>
    /// Handles Signals2 trigger scripts under api/signals2/triggers with the generic base actions.
    /// PutAsync clears the script text of a trigger the scheduler reports as working, then hands
    /// the edit to the base. It also offers a names list from the CRUD service.
    /// </summary>
    public Signals2TriggerController(
        ISignals2Scheduler scheduler,
        Signals2CrudServiceBase<Signals2ScriptTrigger, Signals2TriggerDto> crudService,
        ISystemSessionExecutor systemSessionExecutor,
        ISignals2UrlScriptProvider urlScriptProvider,
        IInScopeExecutor<Signals2CrudServiceBase<Signals2ScriptTrigger, Signals2TriggerDto>> inScope)
        : base(Signals2Type.Trigger, crudService, scheduler, urlScriptProvider, inScope)
    {
    }

    public override Task<Signals2GeneralDto> PutAsync([FromBody] Signals2TriggerDto dto)
    {
        // A null Id throws at .Value here, before the base edit runs.
        if (scheduler.IsWork(dto.Id!.Value, Type))
        {
            dto.Script.ScriptText = null;
        }

        // Returns the base task directly instead of awaiting it, so any exception surfaces when
        // the caller awaits.
        return base.PutAsync(dto);
    }

    [HttpGet("names")]
    public IEnumerable<Signals2ScriptBaseDto> Names()
    {
        return crudService.GetNames();
    }

    protected override Signals2TriggerDto ToDto(Signals2GeneralDto generalDto)
    {
        return new Signals2TriggerDto(generalDto);
    }
}
