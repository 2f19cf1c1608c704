/*
 * Manages program upload packs through UploadProgramManager. It queries a grid of upload items,
 * gets a pack by Guid, prepares a pack from an upload request, creates and pushes a pack, and
 * stops one. A separate selection service supplies the grid of programs that can be chosen for
 * given equipment. Every action demands UploadPrograms. Prepare and create also list
 * UploadProgramsFromOperatorWS. Only create stamps the request with the caller's SID and the
 * current time before handing it to the manager.
 */
using DORSANEX.Core.Grid;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class ProgramUploadPackController : Controller
    {
        private readonly UploadProgramManager uploadProgramManager;
        private readonly UploadProgramSelectionService uploadProgramSelectionService;
        private readonly IDateTimeOffsetProvider timeProvider;

        [HttpPost("grid")]
        [Demand(DORSANEXPermission.UploadPrograms)]
        public GridRequestResult<ProgramLoadingFlatItem> GetGrid([FromBody] GridRequestOptions options)
        {
            return uploadProgramManager.GetGrid(options);
        }

        [HttpGet("{identifier}/get")]
        [Demand(DORSANEXPermission.UploadPrograms)]
        public ProgramPack Get(System.Guid identifier)
        {
            return uploadProgramManager.Get(identifier);
        }

        [HttpPost("prepare")]
        [Demand(DORSANEXPermission.UploadPrograms, DORSANEXPermission.UploadProgramsFromOperatorWS)]
        public ProgramPack Prepare([FromBody] UploadRequest request)
        {
            return uploadProgramManager.Prepare(request);
        }

        [HttpPost("create")]
        [Demand(DORSANEXPermission.UploadPrograms, DORSANEXPermission.UploadProgramsFromOperatorWS)]
        public System.Guid Create([FromBody] UploadRequest request)
        {
            // This overwrites any creator sent by the client. It uses an empty string when the
            // context yields no SID.
            request.CreatedBy = HttpContext.GetUserSID() ?? string.Empty;
            // The creation time comes from the injected provider, not from the request body.
            request.CreatedAt = timeProvider.Now;
            // Push returns the Guid of the new pack, the same identifier type that the get and
            // stop routes take.
            return uploadProgramManager.Push(request);
        }

        [HttpPost("{identifier}/stop")]
        [Demand(DORSANEXPermission.UploadPrograms)]
        public void Stop(System.Guid identifier)
        {
            uploadProgramManager.Stop(identifier);
        }

        [HttpPost("programsGrid")]
        [Demand(DORSANEXPermission.UploadPrograms)]
        public GridRequestResult<ProgramSelectionModel> GetProgramsGrid([FromBody] GridRequestOptionsWithEquipmentIds options)
        {
            // The options carry equipment ids alongside the usual grid settings, for filtering
            // programs by equipment.
            return uploadProgramSelectionService.GetGrid(options);
        }

        public ProgramUploadPackController(
            UploadProgramManager uploadProgramManager,
            UploadProgramSelectionService uploadProgramSelectionService,
            IDateTimeOffsetProvider timeProvider)
        {
            this.uploadProgramManager = uploadProgramManager;
            this.uploadProgramSelectionService = uploadProgramSelectionService;
            this.timeProvider = timeProvider;
        }
    }
}
