/*
 * Applies a new security token: the token is stored first and the cookie cache is emptied
 * afterwards, so the next cookie request logs in to the gateway with the new token and not the old
 * one.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Core.Gateway;

namespace DORSANEX.Core.Microservice.Authorization
{
    public class GatewaySecurityService : IGatewaySecurityService
    {
        private readonly IGatewayCookiesProvider cookiesProvider;

        private readonly IGatewaySecurityTokenProvider securityTokenProvider;

        public GatewaySecurityService(
            IGatewayCookiesProvider cookiesProvider,
            IGatewaySecurityTokenProvider securityTokenProvider)
        {
            this.cookiesProvider = cookiesProvider;
            this.securityTokenProvider = securityTokenProvider;
        }

        public async Task SetSecurityTokenAsync(Guid guid)
        {
            securityTokenProvider.SetSecurityToken(guid);
            await cookiesProvider.ResetCookiesAsync();
        }
    }
}
