/*
 * Read-only OData access to KPI values, plus three property-style endpoints for a value's name,
 * configuration and description. Each one loads the value by key through the base controller, then
 * reads a field or follows its foreign id into another service.
 */
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Core.Odata.Controllers;
using DORSANEX.Kpi.Services;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;

namespace DORSANEX.Kpi.Controllers;

[Microsoft.AspNetCore.Authorization.Authorize(Policy = Permissions.ViewKPI)]
public class ValuesController : BaseReadonlyEntityController<Value>
{
    private readonly ConfigurationsService configurationService;
    private readonly IEntityService<ValueDescription> valueDescriptionService;

    [Microsoft.AspNet.OData.EnableQuery]
    public string GetName([Microsoft.AspNet.OData.FromODataUri] long key)
    {
        // Blocks on the async base lookup with .Result, so this endpoint runs synchronously.
        return Get(key).Result.Name;
    }

    [Microsoft.AspNet.OData.EnableQuery]
    public Contracts.Configuration GetConfiguration(long key)
    {
        // The value's ConfigurationId leads to its configuration through ConfigurationsService.
        return configurationService.Get(Get(key).Result.ConfigurationId);
    }

    [Microsoft.AspNet.OData.EnableQuery]
    public ValueDescription GetDescription(long key)
    {
        // The value's DescriptionId leads to its ValueDescription through the description entity
        // service.
        return valueDescriptionService.Get(Get(key).Result.DescriptionId);
    }

    public ValuesController(ConfigurationsService configurationService,
        IEntityService<ValueDescription> valueDescriptionService, IEntityService<Value> entityService) : base(entityService)
    {
        this.configurationService = configurationService;
        this.valueDescriptionService = valueDescriptionService;
    }
}
