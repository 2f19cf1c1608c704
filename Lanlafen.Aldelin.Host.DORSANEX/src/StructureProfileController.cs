/*
 * Manages structure profiles under api/StructureProfile through a repository of view and input
 * models. Create, update and delete pass the caller's SID from GetUserSID along with the data. The
 * grid passes the camel-case renamer to the repository. getForCurrentUser asks a separately
 * injected service which profiles the caller may select. Reads and writes need only a signed-in
 * user, since no Demand attribute appears here.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class StructureProfileController : Controller
    {
        private readonly IStructureProfileRepository<StructureProfileViewModel, StructureProfileInputModel> repository;
        private readonly IExtraFieldsService extraFieldsService;

        public StructureProfileController(IStructureProfileRepository<StructureProfileViewModel, StructureProfileInputModel> repository,
            IExtraFieldsService extraFieldsService)
        {
            this.repository = repository;
            this.extraFieldsService = extraFieldsService;
        }

        [HttpGet("{id}/get")]
        public StructureProfileViewModel Get(long id)
        {
            return repository.Get(id);
        }

        [HttpGet("list")]
        public IEnumerable<StructureProfileViewModel> GetList()
        {
            return repository.Get().ToArray();
        }

        [HttpPost("create")]
        public StructureProfileViewModel Create([FromBody] StructureProfileInputModel model)
        {
            // The caller's SID goes to the repository together with the model, so the write is
            // tied to the user who made it.
            return repository.Add(model, HttpContext.GetUserSID());
        }

        [HttpPost("update")]
        public StructureProfileViewModel Update([FromBody] StructureProfileInputModel model)
        {
            return repository.Update(model, HttpContext.GetUserSID());
        }

        [HttpPost("{id}/delete")]
        public void Delete(long id)
        {
            // Delete also takes the SID.
            repository.Delete(id, HttpContext.GetUserSID());
        }

        [HttpGet("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
        {
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.StructureProfile);
        }

        [HttpPost("grid")]
        public GridRequestResult<StructureProfileViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // CamelCaseRenamer is passed with the options so that the repository can match the
            // camel-case field names the client sends to model properties.
            return repository.GetGrid(gridRequestOptions, GridRequestProcessor.CamelCaseRenamer);
        }

        [HttpGet("getForCurrentUser")]
        public Task<IEnumerable<StructureProfileSelectorViewModel>> GetForCurrentUser([FromServices] IGetStructureProfileForUserService service, CancellationToken cancellationToken)
        {
            return service.GetAsync(HttpContext.GetUserSID(), cancellationToken);
        }
    }
}
