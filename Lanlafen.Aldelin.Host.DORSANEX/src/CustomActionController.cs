/*
 * Passes a custom action request body straight to ICustomActionService and returns the service's
 * task. The caller only needs to be authenticated, and this controller adds no checks or changes
 * of its own.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class CustomActionController : Controller
    {
        private readonly ICustomActionService customActionService;

        /// <summary>
        /// The task is returned without being awaited, so the service's result or failure reaches
        /// the framework directly.
        /// </summary>
        [HttpPost("request")]
        public Task<CustomActionResponse> Request([FromBody] CustomActionRequest request)
            => customActionService.RequestAsync(request);

        public CustomActionController(ICustomActionService customActionService)
        {
            this.customActionService = customActionService;
        }
    }
}
