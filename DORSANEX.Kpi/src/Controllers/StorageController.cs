/*
 * Serves CRUD, list and grid endpoints for Storage records under api/Storage, passing each request
 * straight to the injected repository, whose input and output types are both Storage. Create,
 * update, delete and grid require the ManageKPI policy, while list and single reads need only
 * ViewKPI.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Kpi.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Controllers
{
    [Route("api/[controller]")]
    public class StorageController : ControllerBase
    {
        private readonly IRepositoryBase<Storage, Storage> repository;

        public StorageController(IRepositoryBase<Storage, Storage> repository)
        {
            this.repository = repository;
        }

        [HttpPost("create")]
        [Authorize(Policy = Permissions.ManageKPI)]
        public Storage Create([FromBody] Storage model)
        {
            // A bound model that fails validation raises InvalidOperationException instead of
            // producing a validation response, so nothing reaches the repository.
            if (!ModelState.IsValid)
                throw new System.InvalidOperationException();

            return repository.Add(model);
        }

        [HttpPost("update")]
        [Authorize(Policy = Permissions.ManageKPI)]
        public Storage Update([FromBody] Storage model)
        {
            return repository.Update(model);
        }

        [HttpPost("{id}/delete")]
        [Authorize(Policy = Permissions.ManageKPI)]
        public void Delete(long id)
        {
            repository.Delete(id);
        }

        [HttpGet("list")]
        [Authorize(Policy = Permissions.ViewKPI)]
        public List<Storage> GetList()
        {
            return repository.Get().ToList();
        }

        [HttpGet("{id}/get")]
        [Authorize(Policy = Permissions.ViewKPI)]
        public Storage Get(long id)
        {
            return repository.Get(id);
        }

        [HttpPost("grid")]
        [Authorize(Policy = Permissions.ManageKPI)]
        public GridRequestResult<Storage> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // The grid endpoint applies the posted paging and filter options to the full
            // repository query through ToGridRequestResult, and it requires ManageKPI even though
            // it only reads.
            return repository.Get().ToGridRequestResult(gridRequestOptions);
        }
    }
}
