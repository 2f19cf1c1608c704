/*
 * Exposes measuring presets over HTTP. List and grid reads go straight to a repository injected
 * per action and return stored MeasuringPreset records. Single reads, saves and deletes go through
 * MeasuringPresetService, so a single read comes back as a MeasuringPresetDto.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class MeasuringPresetController(MeasuringPresetService service) : ControllerBase
{
	private readonly MeasuringPresetService service = service;

	[HttpGet]
	public MeasuringPreset[] Get([FromServices] IRepositoryBase<MeasuringPreset, MeasuringPreset> repository)
	{
		return repository.Get().ToArray();
	}

	[HttpGet("{measuringPresetId}")]
	public MeasuringPresetDto Get(long measuringPresetId)
	{
		return service.Get(measuringPresetId);
	}

	/// <summary>
	/// Passes the unfiltered repository query to ToGridRequestResult, which shapes the result by
	/// the posted grid options.
	/// </summary>
	[HttpPost("grid")]
	public GridRequestResult<MeasuringPreset> GetGrid([FromBody] GridRequestOptions gridRequestOptions, [FromServices] IRepositoryBase<MeasuringPreset, MeasuringPreset> repository)
	{
		return repository.Get().ToGridRequestResult(gridRequestOptions);
	}

	[HttpPost("save")]
	public MeasuringPreset Save([FromBody]MeasuringPresetDto dto)
	{
		return service.Save(dto);
	}

	/// <summary>
	/// The attribute has no route template, so measuringPresetId is bound from the query string.
	/// </summary>
	[HttpDelete]
	public void Delete(long measuringPresetId)
	{
		service.Delete(measuringPresetId);
	}
}
