/*
 * Provides read, create, update, delete and grid endpoints for maintenance records under
 * api/MaintenanceRecord/records. All of them delegate to one injected grid repository that works
 * with MaintenanceRecordViewModel and MaintenanceRecordInputModel. Every route needs an
 * authenticated user, and the three writes also carry Demand for ManageReferenceBooks.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.DO.Repository;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Контроллер журнала записей обслуживания.
/// </summary>
[Authorize]
[Route("api/MaintenanceRecord/records")]
public class MaintenanceRecordsController : Controller
{
	private readonly IGridDtoRepository<MaintenanceRecordViewModel, MaintenanceRecordInputModel> repository;

	/// <summary>
	/// A non-numeric id leaves id at 0, because without [ApiController] binding errors do not stop
	/// the action.
	/// </summary>
	[HttpGet("{id}/get")]
	public MaintenanceRecordViewModel Get(long id)
	{
		return repository.Get(id);
	}

	[HttpGet("list")]
	public IEnumerable<MaintenanceRecordViewModel> GetList()
	{
		// ToArray runs the query inside the action rather than during serialization.
		return repository.Get().ToArray();
	}

	[HttpPost("create")]
	[Demand(DORSANEXPermission.ManageReferenceBooks)]
	public MaintenanceRecordViewModel Create([FromBody] MaintenanceRecordInputModel model)
	{
		return repository.Add(model);
	}

	[HttpPost("update")]
	[Demand(DORSANEXPermission.ManageReferenceBooks)]
	public MaintenanceRecordViewModel Update([FromBody] MaintenanceRecordInputModel model)
	{
		return repository.Update(model);
	}

	[HttpPost("{id}/delete")]
	[Demand(DORSANEXPermission.ManageReferenceBooks)]
	public void Delete(long id)
	{
		repository.Delete(id);
	}

	[HttpPost("grid")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MaintenanceRecordViewModel> GetGrid([FromBody] global::DORSANEX.Core.Grid.GridRequestOptions gridRequestOptions)
	{
		// null goes to the second parameter, and the lambda calls GetLocalization on a view model.
		return repository.GetGrid(gridRequestOptions, null, o => o.GetLocalization());
	}

	public MaintenanceRecordsController(IGridDtoRepository<MaintenanceRecordViewModel, MaintenanceRecordInputModel> repository)
	{
		this.repository = repository;
	}
}
