/*
 * Serves CRUD and query endpoints for StorageOperation records under api/StorageOperation, backed
 * by a repository, and reads running-operation ids from IStorageOperationService. Create, update
 * and delete go through the repository alone, and the service is used only to read ids. Writes
 * require ManageKPI, and reads require ViewKPI.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using System.Collections.Generic;
using System.Linq;



namespace DORSANEX.Kpi.Controllers
{
	[Route("api/[controller]")]
	public class StorageOperationController : ControllerBase
	{
		private readonly IRepositoryBase<StorageOperation, StorageOperation> repository;
		private readonly IStorageOperationService storageOperationService;

		public StorageOperationController(IRepositoryBase<StorageOperation, StorageOperation> repository, IStorageOperationService storageOperationService)
		{
			this.repository = repository;
			this.storageOperationService = storageOperationService;
		}

		[HttpPost("create")]
		[Authorize(Policy = Permissions.ManageKPI)]
		public StorageOperation Post([FromBody] StorageOperation model)
		{
			return repository.Add(model);
		}

		[HttpPost("update")]
		[Authorize(Policy = Permissions.ManageKPI)]
		public StorageOperation Update([FromBody] StorageOperation changes)
		{
			return repository.Update(changes);
		}

		[HttpPost("{id}/delete")]
		[Authorize(Policy = Permissions.ManageKPI)]
		public void Delete(long id)
		{
			repository.Delete(id);
		}

		[HttpGet("list")]
		[Authorize(Policy = Permissions.ViewKPI)]
		public List<StorageOperation> GetList()
		{
			return repository.Get().ToList();
		}

		[HttpGet("{id}/get")]
		[Authorize(Policy = Permissions.ViewKPI)]
		public StorageOperation Get(long id)
		{
			return repository.Get(id);
		}

		[HttpGet("get")]
		[Authorize(Policy = Permissions.ViewKPI)]
		public List<StorageOperation> Get(long storageId, long? contextId)
		{
			// Operations are always filtered by storage. The configuration filter applies only
			// when contextId is supplied, so storageId=5 with no contextId returns every operation
			// of storage 5, and contextId=2 keeps only those whose ConfigurationId is 2.
			var query = repository.Get().Where(x => x.StorageId == storageId);

            if (contextId.HasValue)
                query = query.Where(x => x.ConfigurationId == contextId);

			return query.ToList();
		}

		[HttpGet("runningOperations")]
		[Authorize(Policy = Permissions.ViewKPI)]
		public long[] GetRunningOperations()
		{
			// Returns the service's current array of running operation ids as is, and this
			// controller never changes it.
			return storageOperationService.RunningOperationsId;
		}

	}
}
