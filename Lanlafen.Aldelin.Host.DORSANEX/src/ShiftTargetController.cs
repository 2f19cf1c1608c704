/*
 * Exposes shift targets under api/ShiftTarget: reading one, grids of targets and their jobs,
 * reading items, saving, cloning, deleting, and listing jobs for a new plan. The class carries
 * only the ManagePlanning demand, and every action delegates to ShiftTargetService.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Demand(DORSANEXPermission.ManagePlanning, new string[] { })]
  [Route("api/[controller]")]
  public class ShiftTargetController : Microsoft.AspNetCore.Mvc.Controller
  {
    private readonly ShiftTargetService shiftTargetService;

    [HttpGet("{id}")]
    public ShiftTargetDto Get(long id)
    {
      return shiftTargetService.Get(id);
    }

    [HttpPost("grid")]
    public global::DORSANEX.Core.Grid.GridRequestResult<ShiftTargetGridItem> GetGrid([FromBody] global::DORSANEX.Core.Grid.GridRequestOptions gridRequestOptions)
    {
      return shiftTargetService.GetGrid(gridRequestOptions);
    }

    [HttpPost("{id}/jobsGrid")]
    public global::DORSANEX.Core.Grid.GridRequestResult<JobForShiftTargetDto> GetJobsGrid(long id, [FromBody] global::DORSANEX.Core.Grid.GridRequestOptions gridRequestOptions)
    {
      return shiftTargetService.GetJobsGrid(id, gridRequestOptions);
    }

    [HttpGet("{id}/items")]
    public ShiftTargetItemWithJobDto[] GetItems(long id)
    {
      return shiftTargetService.GetItems(id);
    }

    [HttpPost("save")]
    public ShiftTargetDto Save([FromBody] ShiftTargetDto dto)
    {
      return shiftTargetService.Save(dto);
    }

    [HttpPost("clone")]
    public ShiftTargetDto Clone(long shiftDailyPlanId)
    {
      // shiftDailyPlanId has no FromBody attribute, so it is bound from the request's form, route
      // or query values rather than the body.
      return shiftTargetService.Clone(shiftDailyPlanId);
    }

    [HttpDelete]
    public void Delete(long shiftDailyPlanId)
    {
      // HttpDelete has no template, so this action answers on api/ShiftTarget itself and the id
      // comes from outside the path.
      shiftTargetService.Delete(shiftDailyPlanId);
    }

    [HttpPost("jobsForNewPlan")]
    public global::DORSANEX.Core.Grid.GridRequestResult<JobForShiftTargetDto> JobsForNewPlan(long[] excludeJobIds, [FromBody] global::DORSANEX.Core.Grid.GridRequestOptions gridRequestOptions)
    {
      // The body holds the grid options, so excludeJobIds has to be supplied elsewhere in the
      // request.
      return shiftTargetService.GetJobsForNewPlan(excludeJobIds, gridRequestOptions);
    }

    //Constructor
    public ShiftTargetController(ShiftTargetService shiftTargetService)
    {
      this.shiftTargetService = shiftTargetService;
    }
  }
}
