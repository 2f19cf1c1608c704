/*
 * Read-only OData access to configuration summaries, where listing and single lookup both require
 * the ViewKPI policy. All work goes to the injected entity service through the base controller,
 * and EnableQuery applies the client's OData query options to what it returns.
 */
using DORSANEX.Core.Odata.Controllers;
using DORSANEX.Core.Services;
using DORSANEX.Kpi.Contracts;
using Microsoft.AspNetCore.Mvc;
using Route = Microsoft.AspNetCore.Mvc.RouteAttribute;

namespace DORSANEX.Kpi.Controllers;

public class ConfigurationSummariesController : BaseReadonlyEntityController<ConfigurationSummary>
{
    public ConfigurationSummariesController(IEntityService<ConfigurationSummary> configurationService) : base(configurationService)
    {
    }

    [Microsoft.AspNet.OData.EnableQuery]
    [Microsoft.AspNetCore.Authorization.Authorize(Policy = Permissions.ViewKPI)]
    public override Task<IQueryable<ConfigurationSummary>> Get() => base.Get();

    [Microsoft.AspNet.OData.EnableQuery]
    [Microsoft.AspNetCore.Authorization.Authorize(Policy = Permissions.ViewKPI)]
    public override Task<ConfigurationSummary> Get([Microsoft.AspNet.OData.FromODataUri] long key) => base.Get(key);
}
