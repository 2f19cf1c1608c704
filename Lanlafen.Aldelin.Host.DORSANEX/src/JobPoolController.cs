/*
 * Exposes job pools over HTTP under api/JobPool: listing, reading, creating, updating and removing
 * pools, moving production jobs in and out of them, and paging job lists for grids. The
 * ManagePlanning demand and authentication are set once at class level, so they apply to every
 * action. Each action forwards to the injected IJobPoolService. The two grid actions also map jobs
 * to JobGridDto through a JobMapper resolved per request, then hand the result to
 * GridRequestProcessor, which applies the client's GridRequestOptions.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Authorize]
  [Demand(DORSANEXPermission.ManagePlanning, new string[] { })]
  [Route("api/[controller]")]
  public class JobPoolController : Controller
  {
    private readonly IJobPoolService jobPoolService;

    public JobPoolController(IJobPoolService jobPoolService)
    {
      // Construction fails if the container supplies null, so the actions can use the service
      // without checks of their own.
      this.jobPoolService = jobPoolService ?? throw new ArgumentNullException(nameof(jobPoolService));
    }

    [HttpGet("getJobPools")]
    public IdNameModel[] GetJobPools()
    {
      return jobPoolService.GetJobPools();
    }

    [HttpGet("getJobPoolsWithMaxOrder")]
    public JobPoolShortWithMaxOrderModel[] GetJobPoolsWithMaxOrder()
    {
      return jobPoolService.GetJobPoolsWithMaxOrder();
    }

    [HttpGet("{jobPoolId}/get")]
    public JobPoolModel Get(long jobPoolId)
    {
      return jobPoolService.Get(jobPoolId);
    }

    [HttpPost("create")]
    public long Create([FromBody] CreateOrEditJobPoolRequest request)
    {
      // Only the id of the created pool goes back to the client, not the full model.
      return jobPoolService.Create(request).Id;
    }

    [HttpPost("{jobPoolId}/update")]
    public long Update(long jobPoolId, [FromBody] CreateOrEditJobPoolRequest request)
    {
      // As with Create, only the id of the updated pool is returned.
      return jobPoolService.Update(jobPoolId, request).Id;
    }

    [HttpPost("{jobPoolId}/remove")]
    public void Remove(long jobPoolId)
    {
      jobPoolService.Remove(jobPoolId);
    }

    [HttpPost("{jobPoolId}/addJobs")]
    public AddJobsToPoolResponse AddJobs(long jobPoolId, [FromBody] long[] productionJobIds)
    {
      return jobPoolService.AddJobsToPool(jobPoolId, productionJobIds);
    }

    [HttpPost("{jobPoolId}/removeJobs")]
    public void RemoveJobs(long jobPoolId, [FromBody] long[] productionJobIds)
    {
      // Only the posted job ids reach the service call.
      jobPoolService.RemoveJobsFromPools(productionJobIds);
    }

    [HttpPost("{jobPoolId}/reorderJobs")]
    public void ReorderJobs(long jobPoolId)
    {
      jobPoolService.ReorderJobsInPool(jobPoolId);
    }

    [HttpPost("availableForPoolGrid/{onlyOutsideOfAnyPool}")]
    public GridRequestResult<JobGridDto> GetAvailableForPoolGrid(bool onlyOutsideOfAnyPool, [FromBody] GridRequestOptions gridOptions, [FromServices] JobMapper jobMapper)
    {
      // Jobs are put in descending id order before mapping and grid processing.
      // onlyOutsideOfAnyPool is taken from the route and passed straight to the service.
      var query = jobMapper.MapToJobGridDto(jobPoolService.GetAvailableForPool(onlyOutsideOfAnyPool).OrderByDescending(job => job.Id));
      return GridRequestProcessor.ToGridRequestResult(query, gridOptions);
    }

    [HttpPost("{poolId}/jobsForPoolGrid")]
    public GridRequestResult<JobGridDto> JobsForPoolGrid(long poolId, [FromBody] GridRequestOptions gridOptions, [FromServices] JobMapper jobMapper)
    {
      // Unlike the available-jobs grid, no ordering is applied here before the pool's jobs are
      // mapped and processed.
      return GridRequestProcessor.ToGridRequestResult(jobMapper.MapToJobGridDto(jobPoolService.GetProductionByPool(poolId)), gridOptions);
    }
  }
}
