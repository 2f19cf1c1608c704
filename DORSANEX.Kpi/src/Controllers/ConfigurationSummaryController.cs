namespace DORSANEX.Kpi.Controllers
{
  using System.Collections.Generic;
  using System.Linq;
  using Core.DO.Repository;
  using Core.Grid;
  using Microsoft.AspNetCore.Authorization;
  using Microsoft.AspNetCore.Mvc;
  using Contracts;

  /// <summary>
  /// Read-only endpoints for configuration summaries, all under the read policy.
  /// </summary>
  [Route("api/[controller]")]
  public class ConfigurationSummaryController : ControllerBase
  {
    private readonly IReadRepository<ConfigurationSummary> repository;

    [HttpGet("list")]
    [Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public List<ConfigurationSummary> GetList()
    {
      return this.repository.Get().ToList();
    }

    [HttpPost("grid")]
    [Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public GridRequestResult<ConfigurationSummary> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
      // Paging, sorting and filtering are applied to the repository query by the grid options.
      return this.repository.Get().ToGridRequestResult(gridRequestOptions);
    }

    public ConfigurationSummaryController(IReadRepository<ConfigurationSummary> repository)
    {
      this.repository = repository;
    }
  }
}
