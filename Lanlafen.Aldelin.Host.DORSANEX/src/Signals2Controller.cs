/*
 * Base controller for one kind of Signals2 script, chosen by the Type that a derived class passes
 * in along with its route. Records are stored through the CRUD service and run by the scheduler,
 * which addresses every item by id and Type. Writes first persist through inScope and then ask the
 * scheduler to add or update the item. Scheduler failures on those writes are swallowed, and the
 * caller gets scheduler.GetItem, so the saved record is still returned after a failed compile.
 * Derived classes supply ToDto for the fromGeneral actions.
 */
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Demand(DORSANEXPermission.ManageSignals)]
public abstract class Signals2Controller<TEntity, TDto> : Controller
     where TEntity : Signals2ScriptBase
     where TDto : Signals2DtoBase
{
    protected readonly ISignals2Scheduler scheduler;
    protected readonly Signals2CrudServiceBase<TEntity, TDto> crudService;
    /// <summary>
    /// Selects the scheduler collection for every call, and CommonScript also turns off the
    /// CheckWork guard.
    /// </summary>
    protected readonly Signals2Type Type;
    protected readonly ISignals2UrlScriptProvider urlScriptProvider;
    /// <summary>
    /// Post, Put and Script writes run through inScope, while reads and Remove use the injected
    /// crudService directly.
    /// </summary>
    protected readonly IInScopeExecutor<Signals2CrudServiceBase<TEntity, TDto>> inScope; 

    public Signals2Controller(
        Signals2Type type,
        Signals2CrudServiceBase<TEntity, TDto> crudService,
        ISignals2Scheduler scheduler,
        ISignals2UrlScriptProvider urlScriptProvider,
        IInScopeExecutor<Signals2CrudServiceBase<TEntity, TDto>> inScope)
    {
        Type = type;
        this.scheduler = scheduler;
        this.crudService = crudService;
        this.urlScriptProvider = urlScriptProvider;
        this.inScope = inScope;
    }

    [HttpDelete("{id}")]
    public virtual async Task DeleteAsync([FromRoute] long id)
    {
        // Ids must be positive; 0 or a negative value throws an ArgumentException whose message is
        // the text "id".
        if (id <= 0)
        {
            throw new ArgumentException(nameof(id));          
        }
        // The scheduler entry is removed before the stored record, so if DeleteAsync throws, the
        // record is kept.
        await scheduler.DeleteAsync(id, Type);
        crudService.Remove(id);
    }

    [HttpPost("fromGeneral")]
    public virtual async Task<Signals2GeneralDto> FromGeneralPostAsync([FromBody] Signals2GeneralDto generalDto)
    {
        // Converting first and then calling PostAsync means the Id check and the swallowed
        // scheduler errors apply here too.
        var dto = ToDto(generalDto);
        return await PostAsync(dto);
    }

    [HttpPost]
    public virtual async Task<Signals2GeneralDto> PostAsync([FromBody] TDto dto)
    {
        // Id is nullable here, so a null Id also throws: null != 0 evaluates to true, and only an
        // Id of exactly 0 passes.
        if (dto.Id != 0)
        {
            throw new Exception("already added");
        }

        // ExecuteRead returns the new id produced by Add, and that id is then used for scheduling.
        var id = inScope.ExecuteRead(scopedCrudService => scopedCrudService.Add(dto));
        try
        {
            return await scheduler.AddOrUpdateAsync(id, Type);
        }
        catch
        {
            // ignored
        }
        // Reached only when AddOrUpdateAsync threw, so the caller still gets the item as the
        // scheduler now sees it.
        return scheduler.GetItem(id, Type);
    }

    [HttpPut("fromGeneral")]
    public virtual async Task<Signals2GeneralDto> FromGeneralPutAsync([FromBody] Signals2GeneralDto generalDto)
    {
        var dto = ToDto(generalDto);
        return await PutAsync(dto);
    }

    [HttpPut]
    public virtual async Task<Signals2GeneralDto> PutAsync([FromBody] TDto dto)
    {
        // The edit is persisted before the scheduler call; a null Id then throws at .Value after
        // Edit has already run.
        inScope.Execute(scopedCrudService => scopedCrudService.Edit(dto));

        try
        {
            return await scheduler.AddOrUpdateAsync(dto.Id!.Value, Type);
        }
        catch
        {
            // ignored
        }

        return scheduler.GetItem(dto.Id!.Value, Type);
    }

    [HttpGet("{id}/script")]
    public virtual string Script([FromRoute] long id)
    {
        return crudService.GetScriptText(id);
    }

    [HttpPut("{id}/script")]
    public virtual async Task Script([FromRoute] long id, [FromBody] string script)
    {
        // The running check comes before the store update, so a running non-common script is
        // rejected with nothing saved.
        CheckWork(id);

        inScope.Execute(inScopeCrudService =>
        {
                inScopeCrudService.UpdateScriptText(id, script);
            }
        );

        try
        {
            // The scheduler result is discarded; this action returns no body.
            await scheduler.AddOrUpdateAsync(id, Type);
        }
        catch
        {
            // ignored
        }
    }

    [HttpPut("{id}/start")]
    public virtual async Task<Signals2GeneralDto> Start([FromRoute] long id)
    {
        // Start and Stop do not catch scheduler exceptions, so these propagate to the caller.
        await scheduler.StartAsync(id, Type);

        return scheduler.GetItem(id, Type);
    }

    [HttpPut("{id}/stop")]
    public virtual async Task<Signals2GeneralDto> Stop([FromRoute] long id)
    {
        await scheduler.StopAsync(id, Type);

        return scheduler.GetItem(id, Type);
    }

    [HttpPut("{id}/compile")]
    public virtual async Task<Signals2GeneralDto> Compile([FromRoute] long id)
    {
        try
        {
            // Compile errors are swallowed, and any outcome is seen through GetItem.
            await scheduler.CompileAsync(id, Type);
        }
        catch
        {
            // ignored
        }

        return scheduler.GetItem(id, Type);
    }

    [HttpPut("{id}/url")]
    public virtual async Task<Signals2GeneralDto> Url([FromRoute] long id, [FromBody] string path)
    {
        CheckWork(id);
        // With a single string argument this resolves to the GET Url(string) overload, which
        // fetches script text for the path; Script then runs CheckWork a second time.
        var script = await Url(path);
        await Script(id, script);

        return scheduler.GetItem(id, Type);
    }

    [HttpGet("url")]
    public async Task<string> Url([FromQuery] string path)
    {
        return await urlScriptProvider.GetScriptTextAsync(path);
    }

    [HttpGet]
    public virtual Signals2GeneralDto[] GetAll()
    {
        return scheduler.GetItems(Type).ToArray();
    }

    [HttpGet("version")]
    public Signals2CommonVersionDto Version()
    {
        // Version always comes from the common-script state, whatever Type is;
        // HasNeedRecompileScripts is true when any item of this Type needs a recompile, and false
        // when there are none.
        return new Signals2CommonVersionDto
        {
            Version = scheduler.StateCommonScripts.CommonAssemblyNumber,
            HasNeedRecompileScripts = scheduler.GetItems(Type).Any(x => x.State.NeedRecompile)
        };
    }

    protected abstract TDto ToDto(Signals2GeneralDto generalDto);

    private void CheckWork(long id)
    {
        // Throws only for non-common types whose item the scheduler reports as working.
        if (Type != Signals2Type.CommonScript && scheduler.IsWork(id, Type))
        {
            throw new Exception("for only not worked");
        }
    }
}
