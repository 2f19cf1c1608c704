using DORSANEX.Core.Grid;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every action needs the base permission; preparing and creating an upload also demand the
    /// second one.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ProgramUploadPackController : Controller
    {
        private readonly UploadProgramManager uploadProgramManager;
        private readonly UploadProgramSelectionService uploadProgramSelectionService;
        private readonly IDateTimeOffsetProvider timeProvider;

        [HttpPost("grid")]
        [Demand("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63")]
        public GridRequestResult<ProgramLoadingFlatItem> GetGrid([FromBody] GridRequestOptions options)
        {
            return uploadProgramManager.GetGrid(options);
        }

        [HttpGet("{identifier}/get")]
        [Demand("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63")]
        public ProgramPack Get(System.Guid identifier)
        {
            return uploadProgramManager.Get(identifier);
        }

        /// <summary>
        /// Builds the pack for a request without starting it; Create is what sends it.
        /// </summary>
        [HttpPost("prepare")]
        [Demand("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63", "9C1A5F45-A350-4B5E-8F8E-15597C5C4E86")]
        public ProgramPack Prepare([FromBody] UploadRequest request)
        {
            return uploadProgramManager.Prepare(request);
        }

        [HttpPost("create")]
        [Demand("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63", "9C1A5F45-A350-4B5E-8F8E-15597C5C4E86")]
        public System.Guid Create([FromBody] UploadRequest request)
        {
            // Creator and time are set on the server, overwriting anything the client sent; a
            // caller without a SID is stored as an empty string, never null.
            request.CreatedBy = HttpContext.GetUserSID() ?? string.Empty;
            request.CreatedAt = timeProvider.Now;
            // Returns the identifier that Get and Stop take.
            return uploadProgramManager.Push(request);
        }

        [HttpPost("{identifier}/stop")]
        [Demand("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63")]
        public void Stop(System.Guid identifier)
        {
            uploadProgramManager.Stop(identifier);
        }

        /// <summary>
        /// Lists the programs that can be picked for upload, narrowed by the equipment ids in the
        /// options.
        /// </summary>
        [HttpPost("programsGrid")]
        [Demand("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63")]
        public GridRequestResult<ProgramSelectionModel> GetProgramsGrid([FromBody] GridRequestOptionsWithEquipmentIds options)
        {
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
