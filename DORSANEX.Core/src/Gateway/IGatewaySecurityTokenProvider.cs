/*
 * Exposes read and replace access to a Guid security token.
 */
using System;

namespace DORSANEX.Core.Gateway;

public interface IGatewaySecurityTokenProvider
{
    void SetSecurityToken(Guid newGuid);
    Guid GetSecurityToken();
}
