/*
 * Stores one gateway security token as a Guid that callers read and replace.
 */
using System;
using DORSANEX.Core.Gateway;


namespace DORSANEX.ToolManagement.Core;

public class ExampleSecurityTokenProvider : IGatewaySecurityTokenProvider
{
    /// <summary>
    /// Static, so all instances share one token; setting it through any instance changes it for
    /// every other.
    /// </summary>
    static private Guid token = Guid.Empty;
    public Guid GetSecurityToken() 
        => token;
    public void SetSecurityToken(Guid newGuid) 
        => token = newGuid;
}
