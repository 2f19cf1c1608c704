/*
 * Serves processing-type reference records over HTTP by forwarding each action to the injected
 * grid repository, and also returns the extra-field schema for the processing-type owner. Any
 * authorized user may read records, while create, update and delete also demand the reference-book
 * management permission.
 */
using DORSANEX.Core.Grid;
using DORSANEX.Core.DO.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[Authorize]
	[Route("api/[controller]")]
	public class ProcessingTypeController : Controller
	{
		private readonly IGridDtoRepository<ProcessingTypeViewModel, ProcessingTypeInputModel> repository;
		private readonly IExtraFieldsService extraFieldsService;


		public ProcessingTypeController(
			IGridDtoRepository<ProcessingTypeViewModel, ProcessingTypeInputModel> repository,
			IExtraFieldsService extraFieldsService)
		{
			this.repository = repository;
			this.extraFieldsService = extraFieldsService;
		}

		[HttpGet("{id}/get")]
		public ProcessingTypeViewModel Get(long id)
		{
			return repository.Get(id);
		}

		[HttpGet("default")]
		public ProcessingTypeViewModel GetDefault()
		{
			// Picks the record with the lowest Id as the default, so Ids 7, 3 and 12 yield Id 3;
			// when there are no records, FirstOrDefault returns null.
			return repository.Get().OrderBy(model => model.Id).FirstOrDefault();
		}

		[HttpGet("list")]
		public IEnumerable<ProcessingTypeViewModel> GetList()
		{
			// ToArray runs the query here and returns a filled array rather than a deferred
			// sequence.
			return repository.Get().ToArray();
		}

		[HttpPost("create")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProcessingTypeViewModel Create([FromBody] ProcessingTypeInputModel model)
		{
			return repository.Add(model);
		}

		[HttpPost("update")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public ProcessingTypeViewModel Update([FromBody] ProcessingTypeInputModel model)
		{
			return repository.Update(model);
		}

		[HttpPost("{id}/delete")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public void Delete(long id)
		{
			repository.Delete(id);
		}

		[HttpGet("extraFieldSchema")]
		public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
		{
			// The owner type selects which extra-field definitions are returned; ProductController
			// passes its own owner type to the same helper.
			return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ProcessingType);
		}

		[HttpPost("grid")]
		public GridRequestResult<ProcessingTypeViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
		{
			return repository.GetGrid(gridRequestOptions, null, null);
		}
	}
}
