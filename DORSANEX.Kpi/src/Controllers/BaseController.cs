/*
 * Shared OData base for the service's controllers, routing each under api/ and its controller
 * name.
 */
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Mvc;
using Route = Microsoft.AspNetCore.Mvc.RouteAttribute;

namespace DORSANEX.Kpi.Controllers;

[@Route("api/[controller]")]
public class BaseController : ODataController
{
}
