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
    [Microsoft.AspNetCore.Authorization.Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public override Task<IQueryable<ConfigurationSummary>> Get() => base.Get();

    [Microsoft.AspNet.OData.EnableQuery]
    [Microsoft.AspNetCore.Authorization.Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public override Task<ConfigurationSummary> Get([Microsoft.AspNet.OData.FromODataUri] long key) => base.Get(key);
}
