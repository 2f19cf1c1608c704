/*
 * Serves the endpoints inherited from AbstractClearController under api/Clear and demands the
 * ManageClearDatabase permission.
 */
using DORSANEX.Core.Cleaning;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Demand(DORSANEXPermission.ManageClearDatabase)]
    [Route("api/[controller]")]
    public class ClearController : AbstractClearController
    {
    }
}
