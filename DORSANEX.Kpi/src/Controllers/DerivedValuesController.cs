/*
 * Serves KPI value descriptions read-only and adds three OData operations that compute data for
 * them. GetIntervalsFor asks a resolver for the value service that fits the given description,
 * then fetches intervals for one equipment and period. GetTotalValues and GetGrandTotalValues
 * build a shared ValuesRequest from the posted action parameters and pass it to the total-values
 * service. The request's cancellation token travels inside that request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Core.Odata.Controllers;
using DORSANEX.Kpi.Services;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using System.Threading.Tasks;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Http.Metadata;
using Microsoft.AspNetCore.Mvc.Routing;
using System.Threading;
using CancellationToken = System.Threading.CancellationToken;
using ODataController = Microsoft.AspNet.OData.ODataController;
using Route = Microsoft.AspNetCore.Mvc.RouteAttribute;
using IHttpActionResult = Microsoft.AspNetCore.Mvc.IActionResult;

namespace DORSANEX.Kpi.Controllers;

/// <summary>
/// The class-level policy covers every action here, including the inherited reads and the three
/// custom operations.
/// </summary>
[Microsoft.AspNetCore.Authorization.Authorize(Policy = Permissions.ViewKPI)]
public class DerivedValuesController : BaseReadonlyEntityController<ValueDescription>
{
    /// <summary>
    /// This field resolves, per description id, the service that produces interval data.
    /// </summary>
    private readonly IValuesServiceResolver intervalService;
    private readonly ITotalValuesService totalValuesService;
    private readonly IServiceProvider serviceProvider;

    [HttpGet]
    [ODataRoute("GetIntervalsFor(descriptionId={descriptionId},equipmentId={equipmentId},period={periodRequestString})", RouteName = "odata")]
    public async Task<IQueryable<Interval>> GetIntervalsFor(long descriptionId, long equipmentId, string periodRequestString)
    {
        // The period arrives as a JSON string in the route and is deserialized into a Period.
        var period = JsonConvert.DeserializeObject<Period>(periodRequestString);

        // $top is read by hand and passed down as a row limit. For example, "$top=50" gives 50,
        // while a missing or non-numeric value gives 1000.
        if (!Request.Query.TryGetValue("$top", out var tops) || !int.TryParse(tops.FirstOrDefault() ?? "1000", out var top))
        {
            top = 1000;
        }

        // The resolver picks the value service from the description id with the request's service
        // provider, so which implementation answers depends on the description.
        return (await intervalService
            .GetValueServiceForDescription(serviceProvider, descriptionId)
            .GetIntervalsForAsync(descriptionId, equipmentId, period, top)).AsQueryable();
    }

    [HttpPost]
    [ODataRoute("GetTotalValues", RouteName = "odata")]
    public async Task<IQueryable<TotalValue>> GetTotalValues(ODataActionParameters parameters, CancellationToken cancellationToken)
    {
        // The result is copied to an array, so the query options act on a fixed in-memory set.
        var values = await totalValuesService.GetTotalValuesAsync(FillValuesRequestParameters(parameters, cancellationToken));
        return values.ToArray().AsQueryable();
    }

    [HttpPost]
    [ODataRoute("GetGrandTotalValues", RouteName = "odata")]
    public async Task<IQueryable<TotalValue>> GetGrandTotalValues(ODataActionParameters parameters, CancellationToken cancellationToken)
    {
        // This builds the same request as GetTotalValues but calls the grand-total computation
        // instead.
        var values = await totalValuesService.GetGrandTotalValuesAsync(FillValuesRequestParameters(parameters, cancellationToken));
        return values.ToArray().AsQueryable();
    }


    public DerivedValuesController(IEntityService<ValueDescription> valueDescriptionService, IValuesServiceResolver intervalService, 
        IServiceProvider serviceProvider, ITotalValuesService totalValuesService) : base(valueDescriptionService)
    {
        this.intervalService = intervalService;
        this.serviceProvider = serviceProvider;
        this.totalValuesService = totalValuesService;
    }

    /// <summary>
    /// Maps posted action parameters onto a ValuesRequest. Both descriptionIds and aggregationRange
    /// are read by indexer and cast with no presence check. tagId is optional and stays null when
    /// absent.
    /// </summary>
    private static Runtime.ValuesRequest FillValuesRequestParameters(ODataActionParameters parameters, CancellationToken cancellationToken)
    {
        var descriptionIds = ((IEnumerable<long>)parameters["descriptionIds"]!).ToArray();
        var tagId = parameters.TryGetValue("tagId", out object? result) ? (long?)result : default;
        // Each aggregation range is posted as its own JSON string and deserialized one by one.
        var aggregationRanges = ((IEnumerable<string>)parameters["aggregationRange"]!).Select(JsonConvert.DeserializeObject<AggregationRange>).ToArray();
        return new Runtime.ValuesRequest(descriptionIds, aggregationRanges!, tagId, cancellationToken);
    }
}
