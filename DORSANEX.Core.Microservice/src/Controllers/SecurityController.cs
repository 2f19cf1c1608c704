/*
 * Lets a gateway report where it listens and hand over a security token. The gateway's address is
 * rebuilt from the caller's source address plus the posted port and scheme, saved into the gateway
 * options, and only then is the token stored.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Microservice.Authorization;
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Core.Options;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Core.Microservice.Controllers
{
    /// <summary>
    /// Routes to api/Security, and every action here carries the ActAsGateway demand.
    /// </summary>
    [Route("api/[controller]")]
    [Demand(CorePermissions.ActAsGateway)]
    public class SecurityController : ControllerBase
    {
        private readonly IGatewaySecurityService gatewaySecurityService;

        private readonly IApplicationOptionsService<GatewayOptions> applicationOptions;

        private readonly INetworkService networkService;

        public SecurityController(
            IGatewaySecurityService gatewaySecurityService,
            IApplicationOptionsService<GatewayOptions> applicationOptions,
            INetworkService networkService)
        {
            this.gatewaySecurityService = gatewaySecurityService;
            this.applicationOptions = applicationOptions;
            this.networkService = networkService;
        }

        [HttpPost("RefreshSecurityToken")]
        public async Task<IActionResult> RefreshSecurityTokenAsync([FromBody] GatewaySecurity gatewaySecurity)
        {
            // An invalid body returns a validation problem before any options or token are
            // touched.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            var gatewayUri = new UriBuilder
            {
                Host = networkService.ExtractSourceAddress(this.HttpContext),
                Port = gatewaySecurity.Port,
                Scheme = gatewaySecurity.Scheme
            };

            // Read, change, write back: only Host changes, and the other option values are saved
            // as they were read.
            var gatewayOptions = applicationOptions.Get();
            gatewayOptions.Host = gatewayUri.ToString();
            applicationOptions.Update(gatewayOptions);

            // Runs after the options update, so if this call throws, the new host is already
            // saved.
            await gatewaySecurityService.SetSecurityTokenAsync(gatewaySecurity.Token);
            return Ok();
        }
    }
}
