/*
 * Serves computed KPI values, and the class-level policy requires ViewKPI for every action. For
 * interval lookups, the resolver picks a values service for each description. Total and grand
 * total requests are wrapped in a ValuesRequest that carries the request's cancellation token.
 * That request goes to the total values service, and its results are returned as arrays.
 */
namespace DORSANEX.Kpi.Controllers
{
  using System;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using Microsoft.AspNetCore.Authorization;
  using Microsoft.AspNetCore.Mvc;
  using Contracts;
  using Runtime;
  using Services;

  [Route("api/[controller]")]
  [Authorize(Policy = Permissions.ViewKPI)]
  public class DerivedValueController : ControllerBase
  {
    public DerivedValueController(IValuesServiceResolver intervalService, IServiceProvider serviceProvider, ITotalValuesService totalValuesService)
    {
      this.intervalService = intervalService;
      this.serviceProvider = serviceProvider;
      this.totalValuesService = totalValuesService;
    }

    /// <summary>
    /// This is the number of intervals requested when the query omits top. A value supplied by the
    /// caller replaces it as is.
    /// </summary>
    private const int DefaultIntervalsLimit = 50000;

    private readonly IValuesServiceResolver intervalService;

    private readonly ITotalValuesService totalValuesService;

    private readonly IServiceProvider serviceProvider;

    [HttpGet("intervals")]
    public Task<Interval[]> GetIntervalsFor(long descriptionId, long equipmentId, DateTimeOffset start, DateTimeOffset end, int top = DefaultIntervalsLimit)
    {
      // The resolver gets the service provider so it can choose the values service for this
      // description id. Start and end are combined into a Period for the query.
      return this.intervalService.GetValueServiceForDescription(this.serviceProvider, descriptionId)
        .GetIntervalsForAsync(descriptionId, equipmentId, new Period {Start = start, End = end}, top);
    }
    
    [HttpPost("totalValues")]
    public async Task<TotalValue[]> GetTotalValues([FromBody] GetTotalValuesRequest request, CancellationToken cancellationToken)
    {
      var valuesRequest = new ValuesRequest(request.DescriptionIds, request.AggregationRange, request.TagId, cancellationToken);

      var totalValues = await this.totalValuesService.GetTotalValuesAsync(valuesRequest);

      return totalValues.ToArray();
    }

    [HttpPost("grandTotalValues")]
    public async Task<TotalValue[]> GetGrandTotalValues([FromBody]GetTotalValuesRequest request, CancellationToken cancellationToken)
    {
      var valuesRequest = new ValuesRequest(request.DescriptionIds, request.AggregationRange, request.TagId, cancellationToken);

      var totalValues = await this.totalValuesService.GetGrandTotalValuesAsync(valuesRequest);

      return totalValues.ToArray();
    }
  }
}
