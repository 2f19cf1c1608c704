/*
 * Serves KPI configurations over OData, including create, patch, delete, list and single lookup,
 * plus their basic and derived value descriptions. Writes require the ManageKPI policy and reads
 * require ViewKPI. Storage and lookup are delegated to the entity service held by the base
 * controller. The two value endpoints load one configuration and expose one of its collections, so
 * EnableQuery filters and pages that collection in memory.
 */
using DORSANEX.Kpi.Contracts;
using DORSANEX.Core.Odata.Controllers;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Metadata;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Route = Microsoft.AspNetCore.Mvc.RouteAttribute;
using IHttpActionResult = Microsoft.AspNetCore.Mvc.IActionResult;
using DORSANEX.Kpi.Runtime;

namespace DORSANEX.Kpi.Controllers;

public class ConfigurationsController : BaseUpdatableEntityController<Contracts.Configuration>
{
    [Authorize(Policy = Permissions.ManageKPI)]
    public override Task<IActionResult> Post([FromBody] Contracts.Configuration model)
        => base.Post(model);

    [Authorize(Policy = Permissions.ManageKPI)]
    public override Task<IActionResult> Patch([Microsoft.AspNet.OData.FromODataUri] long key, Microsoft.AspNet.OData.Delta<Contracts.Configuration> changes)
        => base.Patch(key, changes);

    [Authorize(Policy = Permissions.ManageKPI)]
    public IActionResult Delete([Microsoft.AspNet.OData.FromODataUri] long key)
    {
        service.Delete(key);
        return new EmptyResult();
    }

    [Microsoft.AspNet.OData.EnableQuery]
    [Authorize(Policy = Permissions.ViewKPI)]
    public async Task<IQueryable<BasicValueDescription>> GetBasicValues(int key)
    {
        var entity = await base.Get(key);
        return entity.BasicValues.AsQueryable();
    }

    [Microsoft.AspNet.OData.EnableQuery]
    [Authorize(Policy = Permissions.ViewKPI)]
    public async Task<IQueryable<ValueDescription>> GetDerivedValues(int key)
    {
        var entity = await base.Get(key);
        return entity.DerivedValues.AsQueryable();
    }

    [Authorize(Policy = Permissions.ViewKPI)]
    [Microsoft.AspNet.OData.EnableQuery]
    public override Task<IQueryable<Contracts.Configuration>> Get()
        => base.Get();

    [Microsoft.AspNet.OData.EnableQuery]
    [Authorize(Policy = Permissions.ViewKPI)]
    public override Task<Contracts.Configuration> Get([Microsoft.AspNet.OData.FromODataUri] long key)
        => base.Get(key);

    public ConfigurationsController(IEntityService<Contracts.Configuration> configurationService, IBasicValuesApi api) 
        : base(configurationService)
    {
    }
}
