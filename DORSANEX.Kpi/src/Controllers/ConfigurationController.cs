namespace DORSANEX.Kpi.Controllers
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Microsoft.AspNetCore.Authorization;
  using Microsoft.AspNetCore.Mvc;
  using Contracts;
  using Services;

  /// <summary>
  /// Write actions and the grid endpoint use one policy, while read actions use another.
  /// </summary>
  [Route("api/[controller]")]
  public class ConfigurationController : ControllerBase
  {
    private readonly ConfigurationsService configurationService;

    [HttpPost("create")]
    [Authorize(Policy = "08871044-F6F3-4BF7-AF85-EB02DA2D76BA")]
    public Configuration Post([FromBody] Configuration model)
    {
      // Only creation checks model state; update passes the model on without this check.
      if (!this.ModelState.IsValid)
      {
        // An invalid model raises an exception instead of returning a 400 result.
        throw new InvalidOperationException();
      }

      return this.configurationService.Add(model);
    }

    [HttpPost("update")]
    [Authorize(Policy = "08871044-F6F3-4BF7-AF85-EB02DA2D76BA")]
    public Configuration Update([FromBody] Configuration model)
    {
      return this.configurationService.Update(model);
    }

    [HttpPost("{id}/delete")]
    [Authorize(Policy = "08871044-F6F3-4BF7-AF85-EB02DA2D76BA")]
    public void Delete(long id)
    {
      this.configurationService.Delete(id);
    }

    [HttpGet("{id}/basicValues")]
    [Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public List<BasicValueDescription> GetBasicValues(long id)
    {
      // Basic and derived value lists are read from the full configuration loaded by id.
      return this.configurationService.Get(id).BasicValues.ToList();
    }

    [HttpGet("{id}/derivedValues")]
    [Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public List<ValueDescription> GetDerivedValues(long id)
    {
      return this.configurationService.Get(id).DerivedValues.ToList();
    }

    [HttpGet("list")]
    [Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public List<Configuration> GetList()
    {
      return this.configurationService.GetList();
    }

    [HttpGet("{id}/get")]
    [Authorize(Policy = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825")]
    public Configuration Get(long id)
    {
      return this.configurationService.Get(id);
    }

    /// <summary>
    /// A POST carries the grid options in the body, and it sits under the write policy even though
    /// it only reads.
    /// </summary>
    [HttpPost("grid")]
    [Authorize(Policy = "08871044-F6F3-4BF7-AF85-EB02DA2D76BA")]
    public Core.Grid.GridRequestResult<Configuration> GetGrid([FromBody] Core.Grid.GridRequestOptions gridRequestOptions)
    {
      return this.configurationService.GetGrid(gridRequestOptions);
    }

    public ConfigurationController(ConfigurationsService configurationService)
    {
      this.configurationService = configurationService;
    }
  }
}
