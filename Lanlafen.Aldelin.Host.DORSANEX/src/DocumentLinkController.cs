/*
 * Serves a grid of document links for one job to authenticated callers. The job id comes from the
 * route, the paging and filtering options come from the body, and both are passed to the document
 * link service.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Route("api/[controller]")]
    [Authorize]
    public class DocumentLinkController : Controller
    {
        private readonly IDocumentLinkService documentLinkService;

        public DocumentLinkController(IDocumentLinkService documentLinkService)
        {
            this.documentLinkService = documentLinkService;
        }

        /// <summary>
        /// POST is used so that the grid options can travel in the request body.
        /// </summary>
        [HttpPost("getDocumentGrid/{jobId}")]
        public GridRequestResult<JobDocumentLinkDto> GetDocumentGrid(long jobId, [FromBody] GridRequestOptions gridOptions)
        {
            return documentLinkService.GetGridByJob(jobId, gridOptions);
        }
    }
}
