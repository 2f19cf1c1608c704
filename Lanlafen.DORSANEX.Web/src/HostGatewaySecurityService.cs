using System;
using System.Threading.Tasks;
using DORSANEX.Core.Microservice.Authorization;

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// The host is the gateway: it hands security tokens to its microservices and takes none from
    /// another gateway, so api/Security/RefreshSecurityToken is refused here.
    /// </summary>
    public class HostGatewaySecurityService : IGatewaySecurityService
    {
        public Task SetSecurityTokenAsync(Guid guid)
        {
            throw new InvalidOperationException("The host is the gateway and takes no gateway security token.");
        }
    }
}
