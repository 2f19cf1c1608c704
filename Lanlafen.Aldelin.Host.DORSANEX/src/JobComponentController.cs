/*
 * Exposes read-only HTTP endpoints over a job's components, reservations and residue to
 * authenticated callers. Each endpoint takes the job id from the route and hands it straight to
 * the job component service.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class JobComponentController
    {
        private readonly IJobComponentService jobComponentService;

        public JobComponentController(IJobComponentService jobComponentService)
        {
            this.jobComponentService = jobComponentService;
        }

        /// <summary>
        /// This overload is chosen over the single-id Get when the route carries a second segment,
        /// and the quantity routes the call to GetForConsume instead of Get.
        /// </summary>
        [HttpGet("get/{jobId}/{quantity}")]
        public IQueryable<JobComponentDto> Get(long jobId, decimal quantity)
        {
            return jobComponentService.GetForConsume(jobId, quantity);
        }

        [HttpGet("get/{jobId}")]
        public IQueryable<JobComponentDto> Get(long jobId)
        {
            return jobComponentService.Get(jobId);
        }

        [HttpGet("getReserved/{jobId}")]
        public IQueryable<JobComponentReservationDto> GetReserved(long jobId)
        {
            return jobComponentService.GetReserved(jobId);
        }

        /// <summary>
        /// Builds the same reserved query as GetReserved and shapes it with the posted grid
        /// options, so both endpoints start from the same rows.
        /// </summary>
        [HttpPost("getReservedGrid/{jobId}")]
        public GridRequestResult<JobComponentReservationDto> GetReservedGrid(long jobId, [FromBody] GridRequestOptions gridOptions)
        {
            return jobComponentService.GetReserved(jobId).ToGridRequestResult(gridOptions);
        }

        [HttpGet("getResidue/{jobId}")]
        public IEnumerable<JobComponentResidueDto> GetResidue(long jobId)
        {
            return jobComponentService.GetResidue(jobId);
        }
    }
}
