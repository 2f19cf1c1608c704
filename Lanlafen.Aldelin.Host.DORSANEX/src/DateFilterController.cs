/*
 * Authorized endpoint that hands a period filter posted in the request body to the date filter
 * service and returns the date-time range the service computes.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class DateFilterController : Controller
{
  private readonly IDateFilterService dateFilterService;

  public DateFilterController(IDateFilterService dateFilterService)
  {
    this.dateFilterService = dateFilterService;
  }

  [HttpPost("getRange")]
  public DateTimePeriodModel GetRange([FromBody] BasePeriodFilter dateFilter)
  {
    return dateFilterService.GetRange(dateFilter);
  }
}
