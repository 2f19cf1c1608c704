/*
 * Accepts user session records and answers grid queries over them, like the base audit controller
 * but saving through a thread-safe save service. Posting needs the append permission and querying
 * needs the view permission.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Services;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Microservice.Permissions;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Audit.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class UserSessionRecordController : ControllerBase
    {
        [HttpPost]
        [Demand(DORSANEX.Audit.Permissions.AppendEvents)]
        public IActionResult Post(
            [FromBody] UserSessionRecordModel model,
            [FromServices] IThreadSafeSaveService<UserSessionRecordModel> saveService)
        {
            // An invalid body gets a 400 response before anything is stored.
            if (!ModelState.IsValid)
            {
                return BadRequest();
            }

            saveService.Add(model);

            return Created();
        }

        [HttpPost("grid")]
        [Demand(DORSANEX.Audit.Permissions.ViewEvents)]
        public GridRequestResult<UserSessionRecordModel> Grid(
            [FromBody] GridRequestOptions gridOptions,
            [FromServices] IRepositoryBase<UserSessionRecordModel, UserSessionRecordModel> repository)
        {
            var query = repository.Get();

            // The grid options shape the repository's full query into the returned result.
            return query.ToGridRequestResult(gridOptions);
        }
    }
}
