/*
 * Async contract for setting a gateway security token from a Guid.
 */
using System;
using System.Threading.Tasks;

namespace DORSANEX.Core.Microservice.Authorization;

public interface IGatewaySecurityService
{
    Task SetSecurityTokenAsync(Guid guid);
}
