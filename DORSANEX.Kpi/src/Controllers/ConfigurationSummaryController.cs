/*
 * Serves configuration summaries from an injected read repository, either as a full list or as a
 * grid result shaped by posted options. Both endpoints require the ViewKPI policy.
 */
namespace DORSANEX.Kpi.Controllers
{
  using System.Collections.Generic;
  using System.Linq;
  using Core.DO.Repository;
  using Core.Grid;
  using Microsoft.AspNetCore.Authorization;
  using Microsoft.AspNetCore.Mvc;
  using Contracts;

  [Route("api/[controller]")]
  public class ConfigurationSummaryController : ControllerBase
  {
    private readonly IReadRepository<ConfigurationSummary> repository;

    [HttpGet("list")]
    [Authorize(Policy = Permissions.ViewKPI)]
    public List<ConfigurationSummary> GetList()
    {
      return this.repository.Get().ToList();
    }

    [HttpPost("grid")]
    [Authorize(Policy = Permissions.ViewKPI)]
    public GridRequestResult<ConfigurationSummary> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
      // ToGridRequestResult applies the posted grid options to the repository's query to produce
      // the grid result.
      return this.repository.Get().ToGridRequestResult(gridRequestOptions);
    }

    public ConfigurationSummaryController(IReadRepository<ConfigurationSummary> repository)
    {
      this.repository = repository;
    }
  }
}
