/*
 * Reads and updates enterprise security view models over HTTP. Each action passes its input to the
 * injected service in a single call and returns the service's result as the response. Every action
 * needs an authenticated user plus the permissions named in its Demand attribute.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class EnterpriseSecurityController : Controller
    {
        /// <summary>
        /// Both actions delegate to this service and add no logic of their own.
        /// </summary>
        private readonly IEnterpriseSecurityService enterpriseSecurityService;

        public EnterpriseSecurityController(IEnterpriseSecurityService enterpriseSecurityService)
        {
            this.enterpriseSecurityService = enterpriseSecurityService;
        }

        /// <summary>
        /// Holding either of the two listed permissions allows reading.
        /// </summary>
        [HttpGet("get/{id}")]
        [Demand(DORSANEXPermission.ViewEnterpriseStructure,
            DORSANEXPermission.ManageEnterpriseStructure)]
        public EnterpriseSecurityViewModel Get(long id)
        {
            return enterpriseSecurityService.Get(id);
        }

        /// <summary>
        /// Only the second permission from the read endpoint allows updating.
        /// </summary>
        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageEnterpriseStructure)]
        public EnterpriseSecurityViewModel Update([FromBody] EnterpriseSecurityInputModel model)
        {
            // The model is bound from the JSON request body, and the service's return value is
            // sent back as the response body.
            return enterpriseSecurityService.Update(model);
        }
    }
}
