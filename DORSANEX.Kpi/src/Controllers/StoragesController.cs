/*
 * OData CRUD for KPI storages, delegated to the base entity controller and its service. Create,
 * patch and delete require ManageKPI, and reads require ViewKPI.
 */
using DORSANEX.Core.Services;
using DORSANEX.Kpi.Contracts;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Http.Metadata;
using Microsoft.AspNetCore.Mvc;
using Route = Microsoft.AspNetCore.Mvc.RouteAttribute;
using IHttpActionResult = Microsoft.AspNetCore.Mvc.IActionResult;
using DORSANEX.Core.Odata.Controllers;

namespace DORSANEX.Kpi.Controllers;

/// <summary>
/// This adds the same api/[controller] route prefix that BaseController declares.
/// </summary>
[@Route("api/[controller]")]
public class StoragesController : BaseUpdatableEntityController<Storage>
{
    [Authorize(Policy = Permissions.ManageKPI)]
    public override Task<IActionResult> Post([FromBody] Storage model)
        => base.Post(model);


    [Authorize(Policy = Permissions.ManageKPI)]
    public override Task<IActionResult> Patch([Microsoft.AspNet.OData.FromODataUri] long key, Microsoft.AspNet.OData.Delta<Storage> changes)
        => base.Patch(key, changes);


    [Authorize(Policy = Permissions.ManageKPI)]
    public IActionResult Delete([Microsoft.AspNet.OData.FromODataUri] long key)
    {
        service.Delete(key);
        return new EmptyResult();
    }


    [Authorize(Policy = Permissions.ViewKPI)]
    [Microsoft.AspNet.OData.EnableQuery]
    public override Task<IQueryable<Storage>> Get()
        => base.Get();

    [Authorize(Policy = Permissions.ViewKPI)]
    [Microsoft.AspNet.OData.EnableQuery]
    public override Task<Storage> Get([Microsoft.AspNet.OData.FromODataUri] long key)
        => base.Get(key);


    public StoragesController(IEntityService<Storage> storageService) 
        : base(storageService)
    {
    }
}
