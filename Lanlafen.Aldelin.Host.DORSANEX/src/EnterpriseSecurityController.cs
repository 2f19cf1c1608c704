using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class EnterpriseSecurityController : Controller
    {
        private readonly IEnterpriseSecurityService enterpriseSecurityService;

        public EnterpriseSecurityController(IEnterpriseSecurityService enterpriseSecurityService)
        {
            this.enterpriseSecurityService = enterpriseSecurityService;
        }

        /// <summary>
        /// Holding either of the two listed permissions allows reading.
        /// </summary>
        [HttpGet("get/{id}")]
        [Demand("000F43D7-28EA-4EF4-8069-5E38BB9FE41A",
            "1583CACC-4B1C-4B5C-B091-064EAB2CD160")]
        public EnterpriseSecurityViewModel Get(long id)
        {
            return enterpriseSecurityService.Get(id);
        }

        /// <summary>
        /// Only the second permission from the read endpoint allows updating.
        /// </summary>
        [HttpPost("update")]
        [Demand("1583CACC-4B1C-4B5C-B091-064EAB2CD160")]
        public EnterpriseSecurityViewModel Update([FromBody] EnterpriseSecurityInputModel model)
        {
            return enterpriseSecurityService.Update(model);
        }
    }
}
