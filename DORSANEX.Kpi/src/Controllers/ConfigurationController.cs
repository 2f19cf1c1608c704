/*
 * Exposes configuration endpoints under the controller's route and passes each request straight to
 * the injected ConfigurationsService, returning its result unchanged. Create, update, delete and
 * the grid query require the ManageKPI policy. Reading one configuration, the list, and a
 * configuration's basic or derived value descriptions require ViewKPI.
 */
namespace DORSANEX.Kpi.Controllers
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Microsoft.AspNetCore.Authorization;
  using Microsoft.AspNetCore.Mvc;
  using Contracts;
  using Services;

  [Route("api/[controller]")]
  public class ConfigurationController : ControllerBase
  {
    private readonly ConfigurationsService configurationService;

    [HttpPost("create")]
    [Authorize(Policy = Permissions.ManageKPI)]
    public Configuration Post([FromBody] Configuration model)
    {
      // A model that failed binding or validation stops the request with an exception, so it never
      // reaches the service.
      if (!this.ModelState.IsValid)
      {
        throw new InvalidOperationException();
      }

      return this.configurationService.Add(model);
    }

    [HttpPost("update")]
    [Authorize(Policy = Permissions.ManageKPI)]
    public Configuration Update([FromBody] Configuration model)
    {
      return this.configurationService.Update(model);
    }

    [HttpPost("{id}/delete")]
    [Authorize(Policy = Permissions.ManageKPI)]
    public void Delete(long id)
    {
      this.configurationService.Delete(id);
    }

    [HttpGet("{id}/basicValues")]
    [Authorize(Policy = Permissions.ViewKPI)]
    public List<BasicValueDescription> GetBasicValues(long id)
    {
      // Loads the whole configuration and copies its BasicValues collection into a list.
      // GetDerivedValues does the same with DerivedValues.
      return this.configurationService.Get(id).BasicValues.ToList();
    }

    [HttpGet("{id}/derivedValues")]
    [Authorize(Policy = Permissions.ViewKPI)]
    public List<ValueDescription> GetDerivedValues(long id)
    {
      return this.configurationService.Get(id).DerivedValues.ToList();
    }

    [HttpGet("list")]
    [Authorize(Policy = Permissions.ViewKPI)]
    public List<Configuration> GetList()
    {
      return this.configurationService.GetList();
    }

    [HttpGet("{id}/get")]
    [Authorize(Policy = Permissions.ViewKPI)]
    public Configuration Get(long id)
    {
      return this.configurationService.Get(id);
    }

    [HttpPost("grid")]
    [Authorize(Policy = Permissions.ManageKPI)]
    public Core.Grid.GridRequestResult<Configuration> GetGrid([FromBody] Core.Grid.GridRequestOptions gridRequestOptions)
    {
      // The posted options are handed to the service, which builds the grid result from them.
      return this.configurationService.GetGrid(gridRequestOptions);
    }

    public ConfigurationController(ConfigurationsService configurationService)
    {
      this.configurationService = configurationService;
    }
  }
}
