/*
 * Exposes the in-memory diagnostic log for OData querying and an action that changes the minimum
 * level the log keeps. Both work on static state in DiagnosticService.
 */
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Services;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using Route = Microsoft.AspNetCore.Mvc.RouteAttribute;

namespace DORSANEX.Kpi.Controllers;

public class LogMessagesController : BaseController
{
	[Microsoft.AspNet.OData.EnableQuery]
	public IQueryable<LogMessage> Get()
	{
		return DiagnosticService.GetLog();
	}

    [HttpPost]
    [ODataRoute("SetLogLevel", RouteName = "odata")]
    public IActionResult SetLogLevel(Microsoft.AspNet.OData.ODataActionParameters parameters)
    {
        // The name is matched case-insensitively by SetLogLevel, and an unknown name makes its
        // Single call throw.
        var logLevel = (string)parameters["logLevel"]!;

        DiagnosticService.SetLogLevel(logLevel);
        return Ok();
    }
}
